/*
 * Hosts a combo box inside a data grid. It reads the value text or display text of any item by
 * briefly selecting it, then putting the earlier selection back. BeginUpdate and EndUpdate bracket
 * each lookup, and EndUpdate sits in a finally block so drawing always resumes. Errors inside a
 * lookup are shown in a message box, and the method returns an empty string or a partly filled
 * array rather than throwing.
 */
using System;
using System.Windows.Forms;

namespace BRATEZA.UTIL
{
    public class CDataGridComboBox : System.Windows.Forms.ComboBox
    {
        private const int WM_KEYUP = 0x101;

        /// <summary>
        /// Key-up messages are dropped here, so the base ComboBox never processes them; every other
        /// message passes through.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_KEYUP)
            {
                return;
            }

            base.WndProc(ref message);
        }

        // ripped from .NET 2.0
        public string GetValueText(int iIndex)
        {
            // Valid indexes run from 0 to Items.Count - 1; with three items, an index of 3 throws
            // before any selection changes.
            if (iIndex < 0 || iIndex >= this.Items.Count)
            {
                throw new System.IndexOutOfRangeException("Invalid index.");
            }

            string sText = string.Empty;

            int iSelectedIndex = -1;
            
            try
            {
                // Each temporary SelectedIndex change goes through the normal selection logic, so
                // selection-change events can fire during the lookup.
                this.BeginUpdate();
                iSelectedIndex = this.SelectedIndex;
                this.SelectedIndex = iIndex;
                // SelectedValue holds the value of the bound value member for the selected item,
                // and its text is what gets returned.
                sText = SelectedValue.ToString();
                this.SelectedIndex = iSelectedIndex;
            }
            catch (Exception ex)
            {
                // Puts the caller's selection back before reporting, so a failed read leaves the
                // current item unchanged.
                this.SelectedIndex = iSelectedIndex;
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.EndUpdate();
            }
 
            return sText;
        }

        public string GetDisplayText(int iIndex)
        {
            if (iIndex < 0 || iIndex >= this.Items.Count)
            {
                throw new System.IndexOutOfRangeException("Invalid index.");
            }

            string sText = string.Empty;

            int iSelectedIndex = -1;

            try
            {
                this.BeginUpdate();
                iSelectedIndex = this.SelectedIndex;
                this.SelectedIndex = iIndex;
                sText = this.SelectedItem.ToString();
                this.SelectedIndex = iSelectedIndex;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.EndUpdate();
            }

            return sText;
        }

        /// <summary>
        /// Finds the item by setting SelectedValue to the value's text, so the bound values must
        /// match that text. On error the selection is restored and an empty string returned.
        /// </summary>
        public string GetDisplayText(object value)
        {
            string sText = string.Empty;

            int iSelectedIndex = -1;

            try
            {
                this.BeginUpdate();
                iSelectedIndex = this.SelectedIndex;
                this.SelectedValue = value.ToString();
                sText = this.SelectedItem.ToString();
                this.SelectedIndex = iSelectedIndex;
            }
            catch (Exception ex)
            {
                this.SelectedIndex = iSelectedIndex;
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.EndUpdate();
            }

            return sText;
        }

        // ripped from .NET 2.0
        public string[] GetDisplayText()
        {
            // The array is sized to the item count before the loop, so if an error stops the loop,
            // the slots it did not reach stay null.
            string[] saText = new string[this.Items.Count];

            int iSelectedIndex = -1;

            try
            {
                this.BeginUpdate();
                iSelectedIndex = this.SelectedIndex;
                for (int index = 0; index < this.Items.Count; index++)
                {
                    this.SelectedIndex = index;
                    saText[index] = this.SelectedItem.ToString();
                }
                this.SelectedIndex = iSelectedIndex;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.EndUpdate();
            }

            return saText;
        }
    }
}
