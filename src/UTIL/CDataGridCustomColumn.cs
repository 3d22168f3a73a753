/*
 * Makes a data grid column that paints each cell's text with optional per-row colours and edits
 * cells through a hosted control. SetForeColor and SetBackColor store colours in sorted lists
 * keyed by row number, and Paint looks them up there. Edit places the control over the cell and
 * sets the editing flag. Commit writes the control's text back to the row, and Abort discards the
 * edit; both hide the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace BRATEZA.UTIL
{
	public class CDataGridCustomColumn : DataGridColumnStyle
	{
		/// <summary>
		/// Keys are row positions, not data rows, so a colour stays with its position when rows are
		/// sorted or removed.
		/// </summary>
		private SortedList m_oBackColors;
		private SortedList m_oForeColors;
		private Control m_oColumnControl; // control used to edit the column
		/// <summary>
		/// True only between Edit and the next Commit or Abort; Commit writes a value only while
		/// this is set.
		/// </summary>
		private bool m_bIsEditing;

		public System.Windows.Forms.Control ColumnControl
		{
			get
			{
				return m_oColumnControl;
			}
			set
			{
				m_oColumnControl = value;
			}
		}

		public CDataGridCustomColumn() : base()
		{
			m_oBackColors = new SortedList();
			m_oForeColors = new SortedList();
			m_bIsEditing = false;
		}

		/// <summary>
		/// Needs the column to already belong to a table style attached to a grid, because the
		/// refresh goes through DataGridTableStyle.DataGrid.
		/// </summary>
		public void SetForeColor(int iRowNo, Color oForeColor)
		{
			if (m_oForeColors.Contains(iRowNo))
			{
				m_oForeColors[iRowNo] = oForeColor;
			}
			else
			{
				m_oForeColors.Add(iRowNo, oForeColor);
			}

			// Force the DataGrid to draw again
			DataGridTableStyle.DataGrid.Refresh();
		}

		public void SetBackColor(int iRowNo, Color oBackColor)
		{
			if (m_oBackColors.Contains(iRowNo))
			{
				m_oBackColors[iRowNo] = oBackColor;
			}
			else
			{
				m_oBackColors.Add(iRowNo, oBackColor);
			}

			// Force the DataGrid to draw again
			DataGridTableStyle.DataGrid.Refresh();
		}

		protected override void Abort(int rowNum)
		{
			m_bIsEditing = false;
			Invalidate();
			if (m_oColumnControl != null)
			{
				m_oColumnControl.Hide();
			}
		}

		protected override bool Commit(CurrencyManager oDataSource, int iRowNum)
		{
			if (m_oColumnControl != null)
			{
				// Render the control invisible
				m_oColumnControl.Bounds = Rectangle.Empty;

				if (m_bIsEditing)
				{
					// We ge here if we are in edit mode
					m_bIsEditing = false;
					try
					{
						String sValue = m_oColumnControl.Text;
						SetColumnValueAtRow(oDataSource, iRowNum, sValue);
					}
					catch
					{
						// If writing the text fails, for example because it does not convert to
						// the column's type, the edit is dropped and false tells the grid the
						// value was rejected.
						Abort(iRowNum);
						return false;
					}
				}
			}

			Invalidate();
			return true;
		}

		/// <summary>
		/// The hosted control shows the cell value's text, empty for a cell without a value, is
		/// placed over the cell and given focus, and Commit writes its text back.
		/// </summary>
		protected override void Edit(CurrencyManager oSource, int iRowNum,
			Rectangle oBounds, bool bReadOnly, string sInstantText, bool bCellIsVisible)
		{
			// Reset the current editing field
			if (m_oColumnControl != null)
			{
				String sText = GetColumnValueAtRow(oSource, iRowNum).ToString();
				m_oColumnControl.Text = sText;
				m_bIsEditing = true;
				m_oColumnControl.Parent = DataGridTableStyle.DataGrid;
				m_oColumnControl.Bounds = oBounds;
				m_oColumnControl.Visible = true;
				m_oColumnControl.BringToFront();
				m_oColumnControl.Focus();
			}			
		}

		protected override int GetMinimumHeight()
		{
			// Cell text is drawn 2 pixels down, and the rest is padding; with a font height of 13
			// a row is at least 21 pixels.
			return FontHeight + 8;
		}

		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return FontHeight + 8;
		}

		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			if (m_oColumnControl != null)
			{
				// Adds a 2-pixel margin to the control's size; a 100×20 control gives 102×22.
				return new Size(m_oColumnControl.Width + 2, m_oColumnControl.Height + 2);
			}
			else
			{
				return new Size(DataGridTableStyle.PreferredColumnWidth, 
					DataGridTableStyle.PreferredRowHeight);
			}
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle oBounds,
			CurrencyManager oSource, int iRowNum)
		{
			Paint(g, oBounds, oSource, iRowNum, false);
		}

		/// <summary>
		/// Mono's DataGrid paints through this overload, and Mono's base class does not pass it on.
		/// </summary>
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle oBounds,
			CurrencyManager oSource, int iRowNum, Brush oBackBrush, Brush oForeBrush, bool bAlignToRight)
		{
			// The brushes passed in are ignored, so the per-row colours and the table style
			// colours still apply on this path.
			Paint(g, oBounds, oSource, iRowNum, bAlignToRight);
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle oBounds,
			CurrencyManager oSource, int iRowNum, bool bAlignToRight)
		{
			String sValue = GetColumnValueAtRow(oSource, iRowNum).ToString();
			Brush oBackBrush = new SolidBrush(DataGridTableStyle.BackColor);
			Brush oForeBrush = new SolidBrush(DataGridTableStyle.ForeColor);
			Rectangle oRect = oBounds;
			StringFormat oSFormat = new StringFormat();

			// The default brush is disposed before it is replaced, so only one brush per role is
			// live at the end of the method.
			if (m_oBackColors.Contains(iRowNum))
			{
				oBackBrush.Dispose();
				oBackBrush = new SolidBrush((Color)m_oBackColors[iRowNum]);
			}

			if (m_oForeColors.Contains(iRowNum))
			{
				oForeBrush.Dispose();
				oForeBrush = new SolidBrush((Color)m_oForeColors[iRowNum]);
			}

			if (bAlignToRight)
			{
				oSFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
			}

			switch (Alignment)
			{
				case HorizontalAlignment.Left:
				{
					oSFormat.Alignment = StringAlignment.Near;
					break;
				}
				case HorizontalAlignment.Right:
				{
					oSFormat.Alignment = StringAlignment.Far;
					break;
				}
				case HorizontalAlignment.Center:
				{
					oSFormat.Alignment = StringAlignment.Center;
					break;
				}
			}

			// Combined with any right-to-left flag set above, so text stays on one line and is
			// clipped at the cell edge.
			oSFormat.FormatFlags |= StringFormatFlags.NoWrap;
			
			g.FillRectangle(oBackBrush, oRect);
			// Moves the text 2 pixels down and shortens the rectangle by the same amount, so the
			// text stays inside the filled cell.
			oRect.Offset(0, 2);
			oRect.Height -= 2;
			g.DrawString(sValue, DataGridTableStyle.DataGrid.Font, 
				oForeBrush, oRect, oSFormat);
			oSFormat.Dispose();
			oBackBrush.Dispose();
			oForeBrush.Dispose();
		}

		protected override void SetDataGridInColumn(DataGrid value)
		{
			if (m_oColumnControl != null)
			{
				// Adding the control to the grid's Controls lets it be shown over cells when
				// editing starts.
				value.Controls.Add(m_oColumnControl);
			}
			base.SetDataGridInColumn(value);
		}
	}
}
