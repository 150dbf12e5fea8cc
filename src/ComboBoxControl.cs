using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace torneTec.Visualization.Instruments
{
    /// <summary>
    /// A custom combo box control which is added to the ToolParent at runtime to represent the instrument.
    /// </summary>
    /// <remarks>
    /// The control holds a reference to the <see cref="SelectionBoxOpElt"/>.
    /// </remarks>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class ComboBoxControl : ComboBox
    {
        #region Fields

        /// <summary>
        /// The owner instrument element.
        /// </summary>
        private readonly SelectionBoxOpElt selectionBoxOpElt;


        /// <summary>
        /// Current index of the search position in the combo box.
        /// </summary>
        private int currentSearchPosition;


        /// <summary>
        /// Timer to watch the search timeout.
        /// </summary>
        private Timer searchStringTimer;


        /// <summary>
        /// String to be searched.
        /// </summary>
        private string searchString = String.Empty;
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes a new instance of <see cref="ComboBoxControl"/>.
        /// </summary>
        /// <param name="parent">The parent control.</param>
        /// <param name="owner">The selection box instrument element.</param>
        /// <param name="backgroundColor">Background color of the control.</param>
        /// <param name="textColor">Text color of the control.</param>
        /// <param name="textFont">Text font of the instrument element.</param>
        public ComboBoxControl(Control parent, SelectionBoxOpElt owner, 
            Color backgroundColor, Color textColor, Font textFont)
        {
            // Order matters here. MaxDropDownItems must be set before InitComboBox sizes the
            // drop-down against it. Owner drawing must be on before the list opens.
            this.selectionBoxOpElt = owner;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            // Alpha is forced to 255 because a standard WinForms control rejects a
            // semi-transparent BackColor.
            this.BackColor = Color.FromArgb(255, backgroundColor);
            this.ForeColor = textColor;
            this.Font = textFont;
            this.Bounds = owner.SelectionBoxRectangle;
            // Also sets the page step used by ComboBoxNavigatePageUp and ComboBoxNavigatePageDown.
            // With 10 rows a page moves 9 items.
            this.MaxDropDownItems = 10;
            // Fills the items and selects the owner's SelectedItem. It also creates the search
            // timer, which exists only when incremental search is on.
            this.InitComboBox();
            this.Parent = parent;
            // -1 means no search hit yet.
            this.currentSearchPosition = -1;
            // Owner drawing is what lets ComboBoxControl_DrawItem highlight the incremental search
            // prefix.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.ComboBoxControl_DrawItem);
            // The list opens as soon as the control is created.
            this.DroppedDown = true;
        }


        /// <summary>
        /// Reset the string which is used for searching.
        /// </summary>
        public void ResetSearchString()
        {
            // reset existing search string
            this.searchString = String.Empty;
        }


        /// <summary>
        /// End of selection box control.
        /// </summary>
        internal void ComboBoxNavigateEnd()
        {
            // All navigation methods do nothing on an empty list.
            if (this.Items.Count > 0)
            {
                this.SelectedIndex = this.Items.Count - 1;
            }
        }


        /// <summary>
        /// Page down.
        /// </summary>
        internal void ComboBoxNavigatePageDown()
        {
            if (this.Items.Count > 0)
            {
                // Example: with 10 rows the step is 9. From index 3 in 20 items this goes to 12.
                // From 15 it clamps to the last index, 19.
                int step = this.MaxDropDownItems - 1;

                if (this.SelectedIndex + step < this.Items.Count)
                {
                    this.SelectedIndex += step;
                }
                else
                {
                    this.SelectedIndex = this.Items.Count - 1;
                }
            }
        }


        /// <summary>
        /// Page up.
        /// </summary>
        internal void ComboBoxNavigatePageUp()
        {
            if (this.Items.Count > 0)
            {
                int step = this.MaxDropDownItems - 1;

                // From index 5, or from -1 with nothing selected, the step of 9 would go below
                // zero, so the selection clamps to 0.
                if (this.SelectedIndex - step >= 0)
                {
                    this.SelectedIndex -= step;
                }
                else
                {
                    this.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// Beginning of the list.
        /// </summary>
        internal void ComboBoxNavigatePos1()
        {
            if (this.Items.Count > 0)
            {
                this.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// Find search string and pass index.
        /// </summary>
        /// <param name="currentCharacter">Character which is pressed.</param>
        internal void IncrementalSearch(string currentCharacter)
        {
            // Precondition: searchStringTimer only exists when the owner has incremental search
            // enabled, so this must only be called in that case.
            int index = -1;

            // clear timer
            if (this.searchStringTimer.Enabled)
            {
                // Disabling and later re-enabling restarts the 2 second timeout, so every key
                // press extends the time to type the next character.
                this.searchStringTimer.Enabled = false;
            }

            // check if back space has been pressed
            if (currentCharacter == "\b")
            {
                // check if back space has been pressed at the beginning of the search string
                if (this.searchString.Length > 0)
                {
                    // Backspace on an empty search string does nothing: index stays -1 and the
                    // selection is unchanged.
                    this.searchString = this.searchString.Substring(0, this.searchString.Length - 1);
                    index = this.FindString(this.searchString);
                }
            }
            else
            {
                // FindString matches a case-insensitive prefix from the first item. The new
                // character is tried together with the existing string before it is kept.
                index = this.FindString(this.searchString + currentCharacter);
            }

            // add character to search string
            if (index > -1)
            {
                // A character that matches no item is dropped, leaving the search string and the
                // selection as they were.
                if (currentCharacter != "\b")
                {
                    this.searchString += currentCharacter;
                    // Repaint so the highlighted prefix follows the longer search string.
                    this.Invalidate();
                }

                this.SelectedIndex = index;
            }
            
            // set timer again
            this.searchStringTimer.Enabled = true;

            // Redraws the items so the highlight also updates after backspace.
            this.RefreshItems();
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Detaches the event handlers and releases the resources of the control.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> to release managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached on every call. The timer itself is disposed only when
            // disposing is true.
            this.DrawItem -= new DrawItemEventHandler(this.ComboBoxControl_DrawItem);

            if (this.searchStringTimer != null)
            {
                this.searchStringTimer.Tick -= new EventHandler(this.SearchStringTimer_Tick);
                if (disposing)
                {
                    this.searchStringTimer.Dispose();
                }
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Handles key navigation and incremental search input.
        /// </summary>
        /// <param name="e">Provides data for the key event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up and Down are left to the base ComboBox.
            base.OnKeyDown(e);

            // arrow navigation needs to skip the last known index (plus the corresponding OnSelectedIndexChanged methods) because of inconsitent call behavior
            if (e.KeyValue != (int)Keys.Up && e.KeyValue != (int)Keys.Down)
            {
                if (e.KeyValue == (int)Keys.Right)
                {
                    // At the last item the key is not suppressed and passes on unchanged.
                    if (this.SelectedIndex < (this.Items.Count - 1))
                    {
                        this.SelectedIndex = this.SelectedIndex + 1;
                        e.SuppressKeyPress = true;
                    }
                }
                else if (e.KeyValue == (int)Keys.Left)
                {
                    // At the first item the key is not suppressed and passes on unchanged.
                    if (this.SelectedIndex > 0)
                    {
                        this.SelectedIndex = this.SelectedIndex - 1;
                        e.SuppressKeyPress = true;
                    }
                }
                else
                {
                    // the key needs no translation in case of character, but the NumPad keys need to be converted to digits
                    string inputChar = String.Empty;

                    // A NumPad key code cast to char gives a letter or symbol rather than its
                    // digit (NumPad1 is 0x61, 'a'), so those keys are mapped explicitly. Other
                    // keys use the key code itself, which for letters is upper case; FindString
                    // ignores case.
                    switch (e.KeyCode)
                    {
                        case Keys.NumPad0:
                            inputChar = "0";
                            break;

                        case Keys.NumPad1:
                            inputChar = "1";
                            break;

                        case Keys.NumPad2:
                            inputChar = "2";
                            break;

                        case Keys.NumPad3:
                            inputChar = "3";
                            break;

                        case Keys.NumPad4:
                            inputChar = "4";
                            break;

                        case Keys.NumPad5:
                            inputChar = "5";
                            break;

                        case Keys.NumPad6:
                            inputChar = "6";
                            break;

                        case Keys.NumPad7:
                            inputChar = "7";
                            break;

                        case Keys.NumPad8:
                            inputChar = "8";
                            break;

                        case Keys.NumPad9:
                            inputChar = "9";
                            break;

                        default:
                            inputChar = ((char)e.KeyValue).ToString();
                            break;
                    }

                    // try to search from current index to the end of the list
                    int foundIndex = this.FindString(inputChar, this.SelectedIndex);
                    if (foundIndex > -1)
                    {
                        // The search starts after the selected item, so pressing the same letter
                        // again moves to the next item starting with it.
                        this.currentSearchPosition = foundIndex;
                        this.SelectedIndex = this.currentSearchPosition;
                    }
                    else
                    {
                        // try to search from beginning to the end of the list
                        foundIndex = this.FindString(inputChar, 0);
                        // If nothing matches from the start either, the selection stays unchanged.
                        if (foundIndex > -1)
                        {
                            this.currentSearchPosition = foundIndex;
                            this.SelectedIndex = this.currentSearchPosition;
                        }
                    }

                    // The key is suppressed even when nothing matched, so the base ComboBox never
                    // handles character keys itself.
                    e.SuppressKeyPress = true;
                }
            }
        }
        #endregion

        #region Private methods


        /// <summary>
        /// Draws an item in the combo box dropdown and highlights matching text of the
        /// current incremental search string.
        /// </summary>
        /// <param name="sender">The combo box raising the event.</param>
        /// <param name="e">Provides item drawing data.</param>
        private void ComboBoxControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index is -1 for the edit area when nothing is selected.
            if (e.Index < 0 || e.Index >= this.Items.Count)
            {
                return;
            }

            // draw background
            e.DrawBackground();

            // get item text
            string itemText = (string)this.Items[e.Index];

            // draw each character on item
            using (Brush itemBrush = new SolidBrush(e.ForeColor))
            {
                // check if item is focussed
                if ((e.State & DrawItemState.Focus) != 0)
                {
                    // Only the focused item gets the search highlight. Items hold strings only,
                    // because FillComboBox adds display strings.
                    e.DrawFocusRectangle();

                    // check if search string matches
                    if (!String.IsNullOrEmpty(this.searchString) && !String.IsNullOrEmpty(itemText) && itemText.ToLower().StartsWith(this.searchString.ToLower()))
                    {
                        // create font to draw search text
                        Font searchFont = new Font(e.Font, FontStyle.Italic | FontStyle.Underline);

                        // split text to draw highlighted text and cut string from incremental search
                        string textBeforeSearchString = itemText.Substring(0, this.searchString.Length);
                        // The ToLower comparison makes the prefix check case-insensitive, like
                        // FindString. The highlighted part is cut from the item text, so it keeps
                        // the item's own case. Example: search "ab" over "Abc" draws "Ab"
                        // highlighted and "c" plain.
                        string textAfterSearchString = itemText.Substring(this.searchString.Length, itemText.Length - this.searchString.Length);

                        // Measured with the highlight font, because that is what the prefix is
                        // drawn in.
                        SizeF searchStringSize = e.Graphics.MeasureString(textBeforeSearchString, searchFont, Int32.MaxValue);

                        // draw highlighted searched text
                        e.Graphics.DrawString(textBeforeSearchString, searchFont, itemBrush, e.Bounds);
                        searchFont.Dispose();

                        // draw text without highlighting
                        Rectangle newBounds = e.Bounds;
                        // The width is truncated to whole pixels: a 23.6 px prefix moves the rest
                        // 23 px to the right.
                        newBounds.X += (int)searchStringSize.Width;
                        newBounds.Width -= (int)searchStringSize.Width;

                        e.Graphics.DrawString(textAfterSearchString, e.Font, itemBrush, newBounds);
                    }
                    else
                    {
                        e.Graphics.DrawString(itemText, e.Font, itemBrush, e.Bounds);
                    }
                }
                else
                {
                    e.Graphics.DrawString(itemText, e.Font, itemBrush, e.Bounds);
                }
            }            
        }


        /// <summary>
        /// Sets all items and selected index.
        /// </summary>
        private void FillComboBox()
        {
            if (this.Items.Count > 0)
            {
                // Clearing first keeps the list from growing on repeated fills.
                this.Items.Clear();
            }

            // Stays -1 when SelectedItem is not found in the collection, leaving no selection.
            // Items are compared by reference.
            int selectedIndex = -1;

            string[] values = new string[this.selectionBoxOpElt.SelectionBoxItems.Count];
            for (int i = 0; i < this.selectionBoxOpElt.SelectionBoxItems.Count; i++)
            {
                values[i] = ((SelectionBoxItem)this.selectionBoxOpElt.SelectionBoxItems.Item(i)).GetDisplayString();

                if (this.selectionBoxOpElt.SelectionBoxItems.Item(i) == this.selectionBoxOpElt.SelectedItem)
                {
                    selectedIndex = i;
                }
            }
            
            this.Items.AddRange(values);
            this.SelectedIndex = selectedIndex;
            // Focus makes key input reach the list.
            this.Focus();
        }


        /// <summary>
        /// Sets items to the combo box and,
        /// if possible, dropdown size and increment search timer.
        /// </summary>
        private void InitComboBox()
        {
            this.FillComboBox();

            // Without items there is nothing to measure, so the drop-down keeps its width.
            if (this.selectionBoxOpElt.SelectionBoxItems.Count > 0)
            {
                this.SetDropDownSize();
            }

            // The timer exists only in this case, and IncrementalSearch relies on it.
            if (this.selectionBoxOpElt.IncrementalSearch)
            {
                this.InitTimer();
            }
        }


        /// <summary>
        /// Initializes the incremental search timer.
        /// </summary>
        private void InitTimer()
        {
            this.searchStringTimer = new Timer();
            // The search string is cleared after 2 seconds without a key press.
            this.searchStringTimer.Interval = 2000;
            this.searchStringTimer.Enabled = false;
            this.searchStringTimer.Tick += new EventHandler(this.SearchStringTimer_Tick);
        }


        /// <summary>
        /// Sets drop down width according to the longest display string of the items
        /// and widens it by 10 px when the dropdown needs a scroll bar.
        /// </summary>
        private void SetDropDownSize()
        {
            // Starting from the current DropDownWidth means the drop-down is only ever widened,
            // never narrowed.
            int maxWidth = this.DropDownWidth;
            Size dimension = TextRenderer.MeasureText("0", this.selectionBoxOpElt.TextFont);

            foreach (SelectionBoxItem selBoxItem in this.selectionBoxOpElt.SelectionBoxItems)
            {
                dimension = TextRenderer.MeasureText(selBoxItem.GetDisplayString(), this.selectionBoxOpElt.TextFont);

                if (dimension.Width > maxWidth)
                {
                    maxWidth = dimension.Width;
                }
            }

            this.DropDownWidth = maxWidth;

            // Example: widest item 140 px and 15 items with 10 visible rows gives 150 px.
            if (this.selectionBoxOpElt.SelectionBoxItems.Count > this.MaxDropDownItems)
            {
                if (this.DropDownWidth < (maxWidth + 10))
                {
                    this.DropDownWidth += 10;
                }
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Resets the incremental search text after the search timer indicates a timeout.
        /// </summary>
        /// <param name="sender">The search timer raising the event.</param>
        /// <param name="e">Provides event data.</param>
        private void SearchStringTimer_Tick(object sender, EventArgs e)
        {
            // Stopping makes the timeout fire once per pause. IncrementalSearch starts it again on
            // the next key.
            searchStringTimer.Enabled = false;
            searchString = String.Empty;
            ResetSearchString();
            // Redraw removes the highlighted prefix.
            RefreshItems();
        }
        #endregion
    }
}
