/*
 * DataGrid column style that paints each cell as single-line text, with optional per-row back and
 * fore colors, and edits through one hosted control supplied by the caller. Edit loads the cell
 * text into that control, lays it over the cell and sets the editing flag. Commit writes the
 * control's Text back to the data source and collapses the control, while Abort clears the flag
 * and hides it. The color maps are keyed by row number, so a color stays with the row position
 * rather than the record. Each color setter repaints the whole grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace BRATEZA.UTIL
{
	public class CDataGridCustomColumn : DataGridColumnStyle
	{
		#region Declaring Controls...

		/// <summary>
		/// Maps a row number to a Color. Rows missing from the map use the table style's colors.
		/// </summary>
		SortedList m_oBackColors;
		SortedList m_oForeColors;
		/// <summary>
		/// Null by default. With no control, Edit does nothing and Commit only repaints.
		/// </summary>
		Control m_oColumnControl = null;
		/// <summary>
		/// Set by Edit and cleared by Commit or Abort. Commit writes back only while this is set.
		/// </summary>
		bool m_bIsEditing;

		#endregion

		#region Class Properties...

		public Control ColumnControl{get{return this.m_oColumnControl;} set{this.m_oColumnControl = value;}}

		#endregion

		#region Constructors...

		public CDataGridCustomColumn()
		{
			this.m_oBackColors = new SortedList();
			this.m_oForeColors = new SortedList();
			this.m_bIsEditing = false;
		}

		#endregion

		#region Public Functions...

		public void SetForeColor(int iRowNo, Color oForeColor) 
		{
			if (m_oForeColors.Contains(iRowNo))
				m_oForeColors[iRowNo] = oForeColor;
			else
				m_oForeColors.Add(iRowNo, oForeColor);

			// The column must already belong to a table style attached to a grid, since the
			// refresh goes through both.
			this.DataGridTableStyle.DataGrid.Refresh();
		}
		public void SetBackColor(int iRowNo, Color oBackColor) 
		{
			if (m_oBackColors.Contains(iRowNo))
				m_oBackColors[iRowNo] = oBackColor;
			else
				m_oBackColors.Add(iRowNo, oBackColor);

			this.DataGridTableStyle.DataGrid.Refresh();
		}

		#endregion

		#region Inherited Functions...

		protected override void Abort(int rowNum) 
		{
			m_bIsEditing = false;
			Invalidate();

			if (this.m_oColumnControl != null)
				this.m_oColumnControl.Hide();
		}
		protected override bool Commit(CurrencyManager oDataSource, int iRowNum) 
		{
			if (m_oColumnControl != null)
			{
				// Zero bounds shrink the control so it no longer covers the cell; Visible is left
				// unchanged.
				m_oColumnControl.Bounds = Rectangle.Empty;

				if (m_bIsEditing) 
				{
					m_bIsEditing = false;
					try 
					{
						string sText = this.m_oColumnControl.Text;

						SetColumnValueAtRow(oDataSource, iRowNum, sText);
					} 
					catch (Exception) 
					{
						// If the write throws, the edit is dropped through Abort and false tells
						// the grid the commit failed.
						Abort(iRowNum);
						return false;
					}
				}
			}

			Invalidate() ;

			return true ;
		}
		protected override void Edit(CurrencyManager oSource, int iRowNum, Rectangle oBounds, bool bReadOnly, string sInstantText, bool bCellIsVisible) 
		{
			if (this.m_oColumnControl != null)
			{
				// The editor shows the cell's text, and Commit writes it back.
				this.m_oColumnControl.Text = this.GetColumnValueAtRow(oSource, iRowNum).ToString();
				this.m_bIsEditing = true;

				// Parenting to the grid makes oBounds, which are in grid coordinates, land exactly
				// over the cell.
				this.m_oColumnControl.Parent = this.DataGridTableStyle.DataGrid;

				this.m_oColumnControl.Bounds = oBounds;
				this.m_oColumnControl.Visible = true;
				this.m_oColumnControl.BringToFront();
				this.m_oColumnControl.Focus();
			}
		}
		protected override int GetMinimumHeight() 
		{
			// Minimum height is the font height plus 8 pixels; for example, a 13-pixel font gives
			// 21.
			return FontHeight+8 ;
		}
		protected override int GetPreferredHeight(Graphics g, object value) 
		{
			return FontHeight+8 ;
		}
		protected override Size GetPreferredSize(Graphics g, object value) 
		{
			// Preferred size is the editor's size plus 2 pixels each way. Without an editor it
			// falls back to the table style's preferred column width and row height.
			if (m_oColumnControl != null)
				return(new Size(m_oColumnControl.Width+2, m_oColumnControl.Height+2));

			return new Size(this.DataGridTableStyle.PreferredColumnWidth, this.DataGridTableStyle.PreferredRowHeight);
		}
		protected override void Paint(Graphics g, Rectangle oBounds, CurrencyManager oSource, int iRowNum) 
		{
			Paint(g, oBounds, oSource, iRowNum, false);
		}
		protected override void Paint(Graphics g, Rectangle oBounds, CurrencyManager oSource, int iRowNum, bool bAlignToRight) 
		{
			string sText = this.GetColumnValueAtRow(oSource, iRowNum).ToString();
			Brush oBackBrush = new SolidBrush(this.DataGridTableStyle.BackColor);
			Brush oForeBrush = new SolidBrush(this.DataGridTableStyle.ForeColor);
			Rectangle oRect = oBounds;
			StringFormat oStringFormat = new StringFormat();
		
            // A per-row color replaces the default brush. The default is disposed first so it is
            // not left undisposed.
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
				oStringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;

			switch (Alignment) 
			{
				case HorizontalAlignment.Left: oStringFormat.Alignment = StringAlignment.Near; break;
				case HorizontalAlignment.Right: oStringFormat.Alignment = StringAlignment.Far; break;
				case HorizontalAlignment.Center: oStringFormat.Alignment = StringAlignment.Center; break;
			}

			// NoWrap is OR'ed in so the right-to-left flag set above is kept.
			oStringFormat.FormatFlags |= StringFormatFlags.NoWrap;

			g.FillRectangle(oBackBrush, oRect);
		
			// Text starts 2 pixels lower in a rectangle shortened by 2, so the bottom edge stays
			// put; a 20-high cell at y=0 draws text from y=2 to 20.
			oRect.Offset(0, 2);
			oRect.Height-=2;
			g.DrawString(sText, this.DataGridTableStyle.DataGrid.Font, oForeBrush, oRect, oStringFormat);
		
            oStringFormat.Dispose() ;
			oBackBrush.Dispose();
			oForeBrush.Dispose();
		}
		protected override void SetDataGridInColumn(DataGrid value) 
		{
            // The editor joins the grid's controls when the column is attached; a control assigned
            // later is parented only when Edit runs.
            if (this.m_oColumnControl != null)
				value.Controls.Add(this.m_oColumnControl);

			base.SetDataGridInColumn(value);
		}

		#endregion
	}
}
