/*
 * Drives a selection box through its automation interfaces and checks the results on the operating
 * element and its items. Each test builds an InstrumentFixture with the given item texts, writes
 * through IViSelectionBoxInstrument and the item interfaces, then reads back through the fixture's
 * direct references. The tests also cover calls from a worker thread, calls on a deleted
 * instrument or removed item, and the icon resource.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using Xunit;

namespace torneTec.Visualization.Instruments.Tests
{
    public class AutomationTests
    {
        [Fact]
        public void AutomationMembersReadAndWriteTheInstrument()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                IViSelectionBoxInstrument automation = fixture.Instrument;
                // Colors cross the automation interface as 0x00BBGGRR integers, so 0x0000FF is red
                // and 0xFF0000 is blue, as the asserts expect; the getter hands back the same
                // integer.
                automation.ComboBoxColor = 0x0000FF;
                automation.TextColor = 0xFF0000;
                automation.OffText = "none";
                automation.DisplayValue = true;
                automation.Transparent = true;
                automation.Name = "Gearbox";
                automation.UseCustomColors = true;
                automation.Value = 1;

                Assert.Equal(Color.Red.ToArgb(), fixture.OpElt.ComboBoxColor.ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), fixture.OpElt.TextColor.ToArgb());
                Assert.Equal(0x0000FF, automation.ComboBoxColor);
                Assert.Equal("none", fixture.OpElt.OffText);
                Assert.True(fixture.OpElt.DisplayValue && fixture.OpElt.Transparent);
                Assert.Equal("Gearbox", fixture.Instrument.Name);
                // After Value was set to 1, ActiveItem must be the very object at index 1, Drive.
                Assert.Same(fixture.Item(1), automation.ActiveItem);
                Assert.Same(fixture.OpElt, automation.OperatingElement);
                Assert.Same(fixture.OpElt.AutomationTextFont, automation.TextFont);

                IViSelectionBoxItems items = automation.Items;
                IViSelectionBoxItem added = items.Add();
                added.Text = "Reverse";
                // The non-finite writes are expected not to stick: the new third item still reads
                // 2.0 as its source value.
                added.ValueConverted = double.NaN;
                added.ValueSource = double.PositiveInfinity;
                Assert.Equal(3, items.Count);
                Assert.Equal(2.0, items.Item(2).ValueSource);
                IEnumerator enumerator = items.GetEnumerator();
                Assert.True(enumerator.MoveNext());
                Assert.Same(fixture.Item(0), enumerator.Current);
                // Moving Park to the bottom leaves Drive at index 0, and removing that item leaves
                // two.
                items.Item(0).MoveToBottom();
                Assert.Equal("Drive", items.Item(0).Text);
                items.Item(0).Remove();
                Assert.Equal(2, items.Count);
            }
        }

        [Fact]
        public void CallFromAnotherThreadRunsOnTheCreatingThread()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                IViSelectionBoxInstrument automation = fixture.Instrument;
                IViSelectionBoxItem item = automation.Items.Item(1);
                int changedOnThread = 0;
                // Records which thread raises PropertyChanged, to show that the worker's writes
                // ran on the test thread that created the instrument.
                fixture.OpElt.PropertyChanged += (sender, e) => changedOnThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
                Task<string> call = Task.Run(() =>
                {
                    automation.OffText = "remote";
                    item.Text = "Neutral";
                    return automation.OffText + "/" + item.Text;
                });
                // The test thread pumps messages instead of blocking on the task, so calls handed
                // back to it from the worker get a chance to run.
                while (!call.IsCompleted)
                    Application.DoEvents();

                Assert.Equal("remote/Neutral", call.Result);
                Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, changedOnThread);
                Assert.Equal("Neutral", fixture.Item(1).Text);

                automation.Delete();
                Task<string> invalidCall = Task.Run(() => item.Text);
                while (!invalidCall.IsCompleted)
                    Application.DoEvents();
                // Task.Exception wraps the failure in an AggregateException. After Delete, the
                // item read is expected to throw COMException.
                Assert.IsType<COMException>(invalidCall.Exception.InnerException);
            }
        }

        [Fact]
        public void DeletedInstrumentAndRemovedItemThrowComException()
        {
            using (InstrumentFixture fixture = new InstrumentFixture("Park", "Drive"))
            {
                IViSelectionBoxInstrument automation = fixture.Instrument;
                IViSelectionBoxItem item = automation.Items.Item(1);
                // A removed item and a deleted instrument reject later reads with COMException,
                // including Count through the items collection.
                item.Remove();
                Assert.Throws<COMException>(() => item.Text);

                automation.Delete();
                Assert.Throws<COMException>(() => automation.OffText);
                Assert.Throws<COMException>(() => automation.Items.Count);
            }
        }

        [Fact]
        public void IconIsTheSixteenPixelResourceAndDisposeReleasesIt()
        {
            // The icon is 16 by 16 pixels, and Dispose releases it, so Icon then reads null.
            SelectionBoxIcon icon = new SelectionBoxIcon();
            Assert.Equal(new Size(16, 16), icon.Icon.Size);

            icon.Dispose();

            Assert.Null(icon.Icon);
        }
    }
}
