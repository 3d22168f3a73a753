/*
 * Combo box that, on each drop-down, widens the list to fit the widest item text, adding the
 * vertical scroll bar width when there are more items than MaxDropDownItems. The width starts from
 * the current DropDownWidth and grows only for wider items. It is then capped at MaximumWidth when
 * that is positive; the default of -1 leaves it uncapped.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BRATEZA.UTIL
{
	public class VALMEMEXComboBox : ComboBox
	{
		#region variable declarations

		private bool	m_bResizeDropDownList;
		private int		m_iMaximumWidth;

		#endregion

		public bool ResizeDropDownList{get{return m_bResizeDropDownList;} set{m_bResizeDropDownList = value;}}
		public int MaximumWidth{get{return m_iMaximumWidth;} set{m_iMaximumWidth = value;}}

		public VALMEMEXComboBox() : base()
		{
			this.m_bResizeDropDownList = true;
			this.m_iMaximumWidth = -1;
		}
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			
			if (this.ResizeDropDownList)
			{
				int iCounter = 0;
				int iMaxWidth = base.DropDownWidth;
				int iTempMaxWidth = iMaxWidth;

				Graphics oGraphics = this.CreateGraphics();
				Font oFont = this.Font;

				int iVertScrollBarWidth = (this.Items.Count > this.MaxDropDownItems)
					? SystemInformation.VerticalScrollBarWidth : 0;

				string sItemText = null;

				for (iCounter=0;iCounter<this.Items.Count;iCounter++)
				{
					sItemText = this.Items[iCounter].ToString();

					// The measured width is truncated to int; for example, 87.6 pixels plus a
					// 17-pixel scroll bar gives 104.
					iTempMaxWidth = (int)oGraphics.MeasureString(sItemText, oFont).Width + iVertScrollBarWidth;
				
					if (iTempMaxWidth > iMaxWidth)
					{
						iMaxWidth = iTempMaxWidth;
					}
				}
				oGraphics.Dispose();
            
				if (this.m_iMaximumWidth > 0 && iMaxWidth > this.MaximumWidth)
				{
					iMaxWidth = this.m_iMaximumWidth;
				}

				base.DropDownWidth = iMaxWidth;
			}
		}
	}
}
