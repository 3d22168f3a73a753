/*
 * Text box that drops typed characters other than numbers and backspace, and keeps an empty shared
 * context menu that callers cannot replace.
 */
using System;
using System.Windows.Forms;

namespace BRATEZA.PanelConfig.Common
{
    public class IntegerTextBox : TextBox
    {
        public IntegerTextBox()
            : base()
        {
            base.ContextMenu = m_osDummy;

            this.KeyPress += new KeyPressEventHandler(IntegerTextBox_KeyPress);
        }

        private static readonly ContextMenu m_osDummy = new ContextMenu();

        public override ContextMenu ContextMenu
        {
            get
            {
                return base.ContextMenu;
            }
            // Assignments are ignored, so the empty menu set in the constructor stays in place.
            set
            {
            }
        }

        private void IntegerTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Char.IsNumber also accepts non-ASCII numeric characters. Character 8 is backspace,
            // which is let through so digits can still be deleted.
            if (!Char.IsNumber(e.KeyChar) && e.KeyChar != 8)
            {
                e.Handled = true;  // ignore the KeyPress
            }
        }
    }
}
