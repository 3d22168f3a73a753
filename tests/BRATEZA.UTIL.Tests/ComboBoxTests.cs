/*
 * Tests three types: CDataGridComboBox, CComboBoxItemsClass and VALMEMEXComboBox. Each test gets a
 * fresh instance, so a fresh form, and Dispose closes that form after the test. Covers text
 * lookups by index and by value, index range errors and key filtering. Also covers how items show
 * in a list, the equality operators across value types, and how the dropdown list widens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class ComboBoxTests : IDisposable
    {
        private readonly Form m_oForm = new Form();

        public void Dispose()
        {
            m_oForm.Dispose();
        }

        /// <summary>
        /// Binds three items, showing DisplayObject and using SaveObject as the value. The form is
        /// shown before index 2 is selected, so the binding is live; the tests can then check that
        /// lookups leave the selection where it is.
        /// </summary>
        private CDataGridComboBox BoundGridComboBox()
        {
            CDataGridComboBox oCombo = new CDataGridComboBox();
            m_oForm.Controls.Add(oCombo);
            oCombo.DataSource = new List<CComboBoxItemsClass>
            {
                new CComboBoxItemsClass("One", "S1"),
                new CComboBoxItemsClass("Two", "S2"),
                new CComboBoxItemsClass("Three", "S3")
            };
            oCombo.DisplayMember = "DisplayObject";
            oCombo.ValueMember = "SaveObject";
            m_oForm.Show();
            oCombo.SelectedIndex = 2;
            return oCombo;
        }

        [Fact]
        public void GridComboBoxGivesTheTextsAndKeepsTheSelection()
        {
            CDataGridComboBox oCombo = BoundGridComboBox();

            Assert.Equal("S1", oCombo.GetValueText(0));
            Assert.Equal("Two", oCombo.GetDisplayText(1));
            // The (object) cast picks the lookup by value over the one by index: "S1" finds "One".
            Assert.Equal("One", oCombo.GetDisplayText((object)"S1"));
            Assert.Equal(new[] { "One", "Two", "Three" }, oCombo.GetDisplayText());
            Assert.Equal(2, oCombo.SelectedIndex);
        }

        [Fact]
        public void GridComboBoxIndexOutOfRangeThrows()
        {
            CDataGridComboBox oCombo = BoundGridComboBox();

            // Without the range check the failure would show an error box: close it.
            foreach (int iIndex in new[] { -1, 3 })
            {
                Assert.Throws<IndexOutOfRangeException>(
                    () => Ui.Answer(() => oCombo.GetValueText(iIndex), oBox => oBox.Close()));
                Assert.Throws<IndexOutOfRangeException>(
                    () => Ui.Answer(() => oCombo.GetDisplayText(iIndex), oBox => oBox.Close()));
            }
        }

        [Fact]
        public void GridComboBoxDropsKeyUpButNotKeyDown()
        {
            CDataGridComboBox oCombo = BoundGridComboBox();
            List<string> oEvents = new List<string>();
            oCombo.KeyDown += delegate { oEvents.Add("down"); };
            oCombo.KeyUp += delegate { oEvents.Add("up"); };

            // The messages go straight to the control's WndProc, bypassing the message queue.
            Ui.Send(oCombo, Ui.WM_KEYDOWN, (int)Keys.A);
            Ui.Send(oCombo, Ui.WM_KEYUP, (int)Keys.A);

            Assert.Equal(new[] { "down" }, oEvents);
        }

        [Fact]
        public void ItemShowsItsDisplayObjectInAList()
        {
            ComboBox oCombo = new ComboBox();
            m_oForm.Controls.Add(oCombo);
            oCombo.Items.Add(new CComboBoxItemsClass("One", 1));
            oCombo.Items.Add(new CComboBoxItemsClass(null, 2));
            m_oForm.Show();

            oCombo.SelectedIndex = 0;

            Assert.Equal("One", oCombo.Text);
            // An item whose DisplayObject is null shows as its type's full name.
            Assert.Equal(typeof(CComboBoxItemsClass).FullName, oCombo.GetItemText(oCombo.Items[1]));
        }

        [Fact]
        public void ItemsCompareBySaveObjectByTheLeftOnesType()
        {
            // Strings by text, ints by parsed text, anything else by Equals.
            Assert.True(new CComboBoxItemsClass("a", "5") == new CComboBoxItemsClass("b", 5));
            Assert.False(new CComboBoxItemsClass("a", "5") != new CComboBoxItemsClass("b", 5));
            Assert.True(new CComboBoxItemsClass("a", 5) == new CComboBoxItemsClass("b", "5"));
            Assert.True(new CComboBoxItemsClass("a", 5) != new CComboBoxItemsClass("b", 6));
            Assert.True(new CComboBoxItemsClass("a", 2.5) == new CComboBoxItemsClass("b", 2.5));
            Assert.True(new CComboBoxItemsClass("a", 2.5) != new CComboBoxItemsClass("b", "2.5"));
        }

        [Fact]
        public void NullItemsAndSaveObjectsEqualOnlyNull()
        {
            CComboBoxItemsClass oItem = new CComboBoxItemsClass("a", "S1");
            CComboBoxItemsClass oNoValue = new CComboBoxItemsClass("b", null);

            // Comparing with a null item gives false for == and true for !=, from either side.
            Assert.False(oItem == null);
            Assert.True(null != oItem);
            Assert.False(oItem == oNoValue);
            Assert.True(oNoValue != oItem);
            // Two items whose SaveObjects are both null count as equal.
            Assert.True(oNoValue == new CComboBoxItemsClass("c", null));
        }

        [Fact]
        public void UnparsableRightValueShowsTheErrorAndCountsAsUnequal()
        {
            CComboBoxItemsClass oLeft = new CComboBoxItemsClass("a", 5);
            CComboBoxItemsClass oRight = new CComboBoxItemsClass("b", "x");
            // Each comparison opens one error box because "x" does not parse as an int; the
            // comparison then returns as unequal.
            int iBoxes = 0;
            Action<Form> oClose = oBox =>
            {
                iBoxes++;
                Ui.Click(oBox, "&OK");
            };

            Assert.False(Ui.Answer(() => oLeft == oRight, oClose));
            Assert.True(Ui.Answer(() => oLeft != oRight, oClose));
            Assert.Equal(2, iBoxes);
        }

        /// <summary>
        /// Opening and closing the list makes the combo recompute its width, which is then read
        /// back.
        /// </summary>
        private int DroppedWidth(VALMEMEXComboBox oCombo)
        {
            oCombo.DroppedDown = true;
            oCombo.DroppedDown = false;
            return oCombo.DropDownWidth;
        }

        [Fact]
        public void DropDownWidensToTheWidestItem()
        {
            VALMEMEXComboBox oCombo = new VALMEMEXComboBox();
            oCombo.Width = 40;
            m_oForm.Controls.Add(oCombo);
            oCombo.Items.AddRange(new object[] { "a", "a much longer item text", "b" });
            m_oForm.Show();
            int iText;
            using (Graphics g = oCombo.CreateGraphics())
            {
                // The expected width is the longest item's measured width, truncated to an int.
                iText = (int)g.MeasureString("a much longer item text", oCombo.Font).Width;
            }

            Assert.Equal(iText, DroppedWidth(oCombo));

            // More items than the list shows: room for the scroll bar.
            oCombo.DropDownWidth = 40;
            oCombo.MaxDropDownItems = 2;
            // Three items with MaxDropDownItems at 2 need a scroll bar, so its width is added.
            Assert.Equal(iText + SystemInformation.VerticalScrollBarWidth, DroppedWidth(oCombo));

            oCombo.MaximumWidth = 60;
            // MaximumWidth caps the list at 60 even though the text needs more.
            Assert.Equal(60, DroppedWidth(oCombo));

            oCombo.DropDownWidth = 40;
            oCombo.ResizeDropDownList = false;
            // With resizing turned off, the width stays at the 40 it was set to.
            Assert.Equal(40, DroppedWidth(oCombo));
        }
    }
}
