/*
 * Stand-in for the torneTec visualization host's Win32 user32.dll: ToAscii for the keys the
 * selection box translates (letters by the shift state, digits, numpad digits, backspace and
 * the OEM keys ` ' + -). Built with gcc beside the assembly; SelectionBoxInstrument.dll.config
 * maps user32.dll to it. LoadKeyboardLayoutA with KLF_ACTIVATE switches between the US layout
 * (00000409) and US-International (00020409), where ` and ' are dead keys: ToAscii writes no
 * character for them and returns -1 (the key after a dead key is translated on its own).
 */

#include <stdlib.h>
#include <string.h>

#define VK_SHIFT 0x10
#define KLF_ACTIVATE 0x00000001

static int usInternational;

void *LoadKeyboardLayoutA(const char *klid, unsigned int flags)
{
    if (flags & KLF_ACTIVATE)
        usInternational = strcmp(klid, "00020409") == 0;
    return (void *)strtoul(klid, 0, 16);
}

int ToAscii(unsigned int virtKey, unsigned int scanCode, const unsigned char *keyState, char *chars, unsigned int flags)
{
    int shift = keyState != 0 && (keyState[VK_SHIFT] & 0x80) != 0;
    char c = 0;

    (void)scanCode;
    (void)flags;

    if (usInternational && (virtKey == 0xC0 || virtKey == 0xDE))
        return -1;

    if (virtKey >= 'A' && virtKey <= 'Z')
        c = (char)(shift ? virtKey : virtKey - 'A' + 'a');
    else if (virtKey >= '0' && virtKey <= '9')
        c = (char)virtKey;
    else if (virtKey >= 0x60 && virtKey <= 0x69)
        c = (char)(virtKey - 0x60 + '0');
    else if (virtKey == 0x08)
        c = '\b';
    else if (virtKey == 0xC0)
        c = '`';
    else if (virtKey == 0xDE)
        c = '\'';
    else if (virtKey == 0xBA)
        c = '+';
    else if (virtKey == 0xBD)
        c = '-';

    if (c == 0)
        return 0;
    chars[0] = c;
    chars[1] = 0;
    return 1;
}
