/*
 * Tests CRPSGridView with a CDataGridCustomColumn over a three-row table of Name and Count. Name
 * is edited through a hosted TextBox. The constructor builds a fresh form, grid and table for each
 * test. Covers the editor opening, committing and aborting, per-row colours painted into a cell,
 * and what mouse presses do to row selection and the DoubleClickPerformed flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class GridTests : IDisposable
    {
        private readonly Form m_oForm = new Form();
        private readonly CRPSGridView m_oGrid = new CRPSGridView();
        private readonly DataTable m_oTable = new DataTable("Items");
        private readonly CDataGridCustomColumn m_oColumn = new CDataGridCustomColumn();
        private readonly TextBox m_oEditor = new TextBox();

        /// <summary>
        /// A grid bound to a table, its table style added to the grid before the columns.
        /// </summary>
        public GridTests()
        {
            m_oTable.Columns.Add("Name", typeof(string));
            m_oTable.Columns.Add("Count", typeof(int));
            foreach (string sName in new[] { "alpha", "beta", "gamma" })
            {
                // Count holds each name's length: alpha 5, beta 4, gamma 5.
                m_oTable.Rows.Add(sName, sName.Length);
            }

            DataGridTableStyle oStyle = new DataGridTableStyle();
            // The style applies only because its MappingName matches the bound table's name.
            oStyle.MappingName = m_oTable.TableName;
            m_oGrid.TableStyles.Add(oStyle);
            m_oColumn.MappingName = "Name";
            m_oColumn.Width = 120;
            // The TextBox is the column's editor; the tests watch its Visible and Text.
            m_oColumn.ColumnControl = m_oEditor;
            oStyle.GridColumnStyles.Add(m_oColumn);
            DataGridTextBoxColumn oCount = new DataGridTextBoxColumn();
            oCount.MappingName = "Count";
            oStyle.GridColumnStyles.Add(oCount);

            m_oGrid.SetBounds(0, 0, 300, 200);
            m_oGrid.DataSource = m_oTable;
            m_oForm.ClientSize = new Size(300, 200);
            m_oForm.Controls.Add(m_oGrid);
            m_oForm.Show();
        }

        public void Dispose()
        {
            m_oForm.Dispose();
        }

        [Fact]
        public void EditorOpensWithTheCellTextAndWritesTheTypedValue()
        {
            // Making a Name cell current opens the editor holding that cell's text.
            m_oGrid.CurrentCell = new DataGridCell(0, 0);
            Assert.True(m_oEditor.Visible);
            Assert.Equal("alpha", m_oEditor.Text);

            m_oEditor.Text = "edited";
            // Moving to another row commits the editor's text into the table.
            m_oGrid.CurrentCell = new DataGridCell(1, 0);

            Assert.Equal("edited", m_oTable.Rows[0]["Name"]);

            // A cell without a value opens the editor empty.
            m_oTable.Rows.Add(DBNull.Value, 0);
            // Row 3 is the row just added with DBNull as its Name.
            m_oGrid.CurrentCell = new DataGridCell(3, 0);
            Assert.Equal("", m_oEditor.Text);
        }

        [Fact]
        public void AbortHidesTheEditor()
        {
            m_oGrid.CurrentCell = new DataGridCell(0, 0);

            // Ending the edit with abort set hides the editor and keeps the old value.
            m_oGrid.EndEdit(m_oColumn, 0, true);

            Assert.False(m_oEditor.Visible);
            Assert.Equal("alpha", m_oTable.Rows[0]["Name"]);
        }

        [Fact]
        public void RowColoursArePaintedInThatRowsCell()
        {
            // The colours are set for row 1 only.
            m_oColumn.SetBackColor(1, Color.Red);
            m_oColumn.SetForeColor(1, Color.Blue);

            Bitmap oImage = new Bitmap(m_oGrid.Width, m_oGrid.Height);
            m_oGrid.DrawToBitmap(oImage, new Rectangle(Point.Empty, oImage.Size));
            Rectangle oCell = m_oGrid.GetCellBounds(1, 0);
            List<int> oColours = new List<int>();
            for (int x = oCell.Left; x < oCell.Right; x++)
            {
                for (int y = oCell.Top; y < oCell.Bottom; y++)
                {
                    oColours.Add(oImage.GetPixel(x, y).ToArgb());
                }
            }

            // A pixel two in from the cell's bottom-right corner shows the row's background. The
            // blue foreground appears somewhere inside the cell. Row 0 at the same x is not red.
            Assert.Equal(Color.Red.ToArgb(), oImage.GetPixel(oCell.Right - 2, oCell.Bottom - 2).ToArgb());
            Assert.Contains(Color.Blue.ToArgb(), oColours);
            Assert.NotEqual(Color.Red.ToArgb(), oImage.GetPixel(oCell.Right - 2, m_oGrid.GetCellBounds(0, 0).Bottom - 2).ToArgb());
        }

        private void Press(Point oPoint)
        {
            // lParam packs y into the high 16 bits and x into the low 16; for example, point (10,
            // 30) gives 0x1E000A. wParam 1 marks the left button as down.
            Ui.Send(m_oGrid, Ui.WM_LBUTTONDOWN, 1, (oPoint.Y << 16) | oPoint.X);
        }

        [Fact]
        public void PressOnARowSelectsItAndOffTheRowsClearsTheFlag()
        {
            Assert.False(m_oGrid.CaptionVisible);
            Assert.False(m_oGrid.AllowSorting);

            // Mono's DataGrid resets the selection later in its own press handling, so the
            // selection is read where the grid's MouseDown handlers see it.
            bool bSelected = false;
            m_oGrid.MouseDown += delegate { bSelected = m_oGrid.IsSelected(2); };
            Rectangle oCell = m_oGrid.GetCellBounds(2, 1);
            Press(new Point(oCell.Left + 5, oCell.Top + 5));
            Assert.True(bSelected);
            Assert.True(m_oGrid.DoubleClickPerformed);

            Rectangle oFirst = m_oGrid.GetCellBounds(0, 0);
            Point oEdge = new Point(oFirst.Right - 1, oFirst.Top - 5);
            // A point just above the first cell at its right edge falls on the column header's
            // resize border, as HitTest confirms.
            Assert.Equal(DataGrid.HitTestType.ColumnResize, m_oGrid.HitTest(oEdge.X, oEdge.Y).Type);
            Press(oEdge);
            // A press on the resize border clears the flag.
            Assert.False(m_oGrid.DoubleClickPerformed);

            Press(new Point(oCell.Left + 5, oCell.Top + 5));
            // A press below the last row, after one on a row, clears the flag again.
            Press(new Point(oCell.Left + 5, m_oGrid.Height - 5));
            Assert.False(m_oGrid.DoubleClickPerformed);
        }
    }
}
