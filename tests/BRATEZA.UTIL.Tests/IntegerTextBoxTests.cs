/*
 * Checks that IntegerTextBox drops typed characters that are not digits while backspace still
 * edits. Also checks that every instance keeps one shared, empty context menu that cannot be
 * replaced.
 */
using System.Windows.Forms;
using BRATEZA.PanelConfig.Common;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class IntegerTextBoxTests
    {
        [Fact]
        public void TypedLetterIsDroppedWhileDigitAndBackspacePass()
        {
            using (Form oForm = new Form())
            {
                IntegerTextBox oTextBox = new IntegerTextBox();
                oForm.Controls.Add(oTextBox);
                oForm.Show();

                // '2' is typed and then deleted by backspace; 'a' never lands.
                Ui.Type(oTextBox, "1a2\b");

                // Only "1" is left: the 'a' was dropped and the backspace removed the '2'.
                Assert.Equal("1", oTextBox.Text);
            }
        }

        [Fact]
        public void ContextMenuStaysTheSharedEmptyMenu()
        {
            IntegerTextBox oTextBox = new IntegerTextBox();
            ContextMenu oShared = oTextBox.ContextMenu;

            // The assignment is ignored; the shared menu stays in place.
            oTextBox.ContextMenu = new ContextMenu(new[] { new MenuItem("Paste") });

            Assert.Same(oShared, oTextBox.ContextMenu);
            // A second instance hands out the very same menu object.
            Assert.Same(oShared, new IntegerTextBox().ContextMenu);
            Assert.Empty(oShared.MenuItems);
        }
    }
}
