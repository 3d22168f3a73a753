/*
 * Text box that swallows every keypress except numeric characters and backspace (char 8), and
 * keeps its context menu fixed to one shared empty menu by ignoring assignments.
 */
using System;
using System.Windows.Forms;

namespace BRATEZA.PanelConfig.Common
{
	public class IntegerTextBox : TextBox
	{
		static readonly ContextMenu m_osDummy = new ContextMenu();

		public IntegerTextBox()
		{
			base.ContextMenu = m_osDummy;
			KeyPress += new KeyPressEventHandler(IntegerTextBox_KeyPress);
		}

		public override ContextMenu ContextMenu
		{
			get
			{
				return base.ContextMenu;
			}
			set
			{
			}
		}

		private void IntegerTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!(Char.IsNumber(e.KeyChar) || e.KeyChar == (char)8))
				e.Handled = true;
		}
	}
}
