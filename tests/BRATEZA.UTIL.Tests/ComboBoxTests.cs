using System;
using System.Collections.Generic;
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

            Ui.Send(oCombo, Ui.WM_KEYDOWN, (int)Keys.A);
            Ui.Send(oCombo, Ui.WM_KEYUP, (int)Keys.A);

            Assert.Equal(new[] { "down" }, oEvents);
        }
    }
}
