/*
 * Sets up a DataGrid with no caption and no sorting. It reaches the DataGrid's non-public column
 * and row autoresize methods through reflection and invokes them for each column or row. On mouse
 * down it selects the clicked row and records in DoubleClickPerformed whether a real row was hit.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

namespace BRATEZA.UTIL
{
	/**
	 * Description: This class represents a DataGrid to be used
	 * on grids defined on the BRATEZA system.
	**/
	public class CRPSGridView : DataGrid
	{
		private bool m_bDoubleClick;
		private bool m_bRowSelectionLogicEnabled;

		public bool DoubleClickPerformed
		{
			get
			{
				return m_bDoubleClick;
			}
			set
			{
				m_bDoubleClick = value;
			}
		}

		public bool RowSelectionLogicEnabled
		{
			get
			{
				return m_bRowSelectionLogicEnabled;
			}
			set
			{
				m_bRowSelectionLogicEnabled = value;
			}
		}

		public CRPSGridView() : base()
		{
			CaptionVisible = false;	
			AllowSorting = false;
			m_bRowSelectionLogicEnabled = true;
            HeaderForeColor = SystemColors.ControlText;
            BackgroundColor = SystemColors.Window;
		}

		/// <summary>
		/// Walks up the base types, starting from this object's own type, until it reaches
		/// System.Windows.Forms.DataGrid. Private methods can only be found by reflection on the
		/// type that declares them.
		/// </summary>
		private Type GetBaseType(Type oMainObject)
		{
			Type oBaseType = null;

			if (oMainObject == null)
			{
				oBaseType = GetType();
			}
			else
			{
				oBaseType = oMainObject.BaseType;
			}
			if (oBaseType.ToString() != "System.Windows.Forms.DataGrid")
			{
				oBaseType = GetBaseType(oBaseType);
			}

			return oBaseType;
		}

		public void ResizeAllColums()
		{
			try
			{
				int i = 0;
				MethodInfo oResizeColumn = GetBaseType(null).GetMethod("ColAutoResize",
					BindingFlags.NonPublic | BindingFlags.Instance);
				// Only the columns on screen are resized; with FirstVisibleColumn 2 and
				// VisibleColumnCount 3, columns 2, 3 and 4 are resized.
				for (i = FirstVisibleColumn; i < FirstVisibleColumn + VisibleColumnCount; i++)
				{
					oResizeColumn.Invoke(this, new object[] { i });
				}
			}
			catch
			{
			}
		}

		public void ResizeAllRows(DataTable oDataTableToUse)
		{
			try
			{
				int i = 0;
				Type oBaseType = GetBaseType(null);

				if (oDataTableToUse != null)
				{
					MethodInfo oResizeRow = oBaseType.GetMethod("RowAutoResize",
						BindingFlags.NonPublic | BindingFlags.Instance);
					// The row count comes from the given table, not the grid, so the table must be
					// the one the grid shows; a null table resizes nothing.
					for (i = 0; i < oDataTableToUse.Rows.Count; i++)
					{
						oResizeRow.Invoke(this, new object[] { i });
					}
				}
			}
			catch
			{
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			HitTestInfo oHitInfo = HitTest(e.X, e.Y);

			// Clicks on resize handles, or on spots with no row such as headers or empty
			// background, clear the flag and leave the selection alone.
			if ((oHitInfo.Type == HitTestType.RowResize)    ||
                (oHitInfo.Type == HitTestType.ColumnResize) ||
                (oHitInfo.Row < 0))
			{
				m_bDoubleClick = false;
			}
			else
			{
				Select(oHitInfo.Row);
				m_bDoubleClick = true;
			}

		    // The base handler runs after the row is selected, so its own click handling sees that
		    // selection.
		    base.OnMouseDown(e);
		}		
	}
}
