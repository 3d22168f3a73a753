/*
 * DataGrid that hides its caption, disables sorting, and selects the row under a mouse press,
 * recording in DoubleClickPerformed whether the press landed on a row. Columns and rows are
 * auto-sized through reflection: GetBaseType walks up to System.Windows.Forms.DataGrid, and the
 * non-public ColAutoResize and RowAutoResize methods found there are invoked once per index. Any
 * exception during resizing is caught and ignored.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace BRATEZA.UTIL
{
	public class CRPSGridView : DataGrid
	{
		private bool		m_bDoubleClick;
		private bool		m_bRowSelectionLogicEnabled;

		public bool DoubleClickPerformed {get{return m_bDoubleClick;}set{m_bDoubleClick = value;}}
		public bool RowSelectionLogicEnabled {get{return m_bRowSelectionLogicEnabled;}set{m_bRowSelectionLogicEnabled = value;}}

		public CRPSGridView()
		{
			this.CaptionVisible = false;
			this.AllowSorting = false;
			this.m_bRowSelectionLogicEnabled = true;
			this.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.BackgroundColor = System.Drawing.SystemColors.Window;
		}
		/// <summary>
		/// Called with null, it starts from the runtime type and recurses until the type's name is
		/// System.Windows.Forms.DataGrid; for this class that is CRPSGridView, then DataGrid.
		/// </summary>
		private Type GetBaseType(Type oMainObject)
		{
			Type	oBaseType = null;

			if (oMainObject == null)
			{
				oBaseType = this.GetType();
			}
			else
			{
                oBaseType = oMainObject.BaseType;
			}

			if (oBaseType.ToString() != "System.Windows.Forms.DataGrid")
			{
                oBaseType = this.GetBaseType(oBaseType);
			}

			return oBaseType;
		}
		public void ResizeAllColums()
		{
			int iColToUse = 0;

			try
			{
				Type oType = this.GetBaseType(null);

				MethodInfo oMethodInfo = oType.GetMethod("ColAutoResize", BindingFlags.NonPublic | BindingFlags.Instance);

				iColToUse = this.FirstVisibleColumn;

				// Only visible columns are resized, from FirstVisibleColumn up to but excluding
				// FirstVisibleColumn + VisibleColumnCount; for example, first 2 and count 3 resize
				// columns 2, 3 and 4.
				while (iColToUse < this.FirstVisibleColumn + this.VisibleColumnCount)
				{
					oMethodInfo.Invoke(this, new object[] {iColToUse});
					iColToUse++;
				}
			}
			catch (Exception)
			{
			}
		}
		public void ResizeAllRows(DataTable oDataTableToUse)
		{
			int iRowToUse = 0;

			try
			{
				Type oType = this.GetBaseType(null);

				if (oDataTableToUse != null)
				{
					MethodInfo oMethodInfo = oType.GetMethod("RowAutoResize", BindingFlags.NonPublic | BindingFlags.Instance);

					iRowToUse = 0;

					// The row count comes from the passed table, not the grid, so the indexes
					// assume the grid shows that table's rows.
					while (iRowToUse < oDataTableToUse.Rows.Count)
					{
						oMethodInfo.Invoke(this, new object[] {iRowToUse});

					iRowToUse++;
					}
				}
			}
			catch (Exception)
			{
			}
		}
		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo		oHitTest = this.HitTest(e.X, e.Y);

			// Presses on a resize handle or outside any row (Row < 0) clear the flag. Otherwise
			// the row is selected before the base handler runs.
			if (oHitTest.Type == HitTestType.RowResize || oHitTest.Type == HitTestType.ColumnResize || oHitTest.Row < 0)
			{
				this.m_bDoubleClick = false;
			}
			else
			{
				this.Select(oHitTest.Row);
				this.m_bDoubleClick = true;
			}
			
			base.OnMouseDown(e);
		}
	}
}
