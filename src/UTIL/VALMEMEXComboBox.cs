using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRATEZA.UTIL
{
    /**
     * Description: Extended the ComboBox class to provide additional features for
     *              the combobox.
    **/
    public class VALMEMEXComboBox : System.Windows.Forms.ComboBox
    {
        private bool m_bResizeDropDownList = false;
        private int m_iMaximumWidth = -1;

        // Property for the user of the combobox to get or set whether we should resize the
        // dropdownlist to fit the contents or not.
        /// <summary>
        ///     Property that tells whether the dropdownlist on the combobox should be resizeded
        /// or not to fit the contents.
        /// </summary>
        public bool ResizeDropDownList
        {
            get
            {
                return m_bResizeDropDownList;
            }
            set
            {
                m_bResizeDropDownList = value;
            }
        }

        /// <summary>
        /// Property that restricts that width of the dropdownlist. This is only used when
        /// we have enabled the ResizeDropDownList flag aswell.
        /// </summary>
        public int MaximumWidth
        {
            get
            {
                return m_iMaximumWidth;
            }
            set
            {
                m_iMaximumWidth = value;
            }
        }

        /// <summary>
        /// Constructor that initializes member variables.
        /// </summary>
        public VALMEMEXComboBox()
        {
            // Resizing is on by default.
            m_bResizeDropDownList = true;
            m_iMaximumWidth = -1;
        }

        // This function sets the width of the combobox dropdown to the width
        // of the longest item in the list, making it easier for the end user
        // to utilize situations where we have a lot of long items.
        protected override void OnDropDown(System.EventArgs e)
        {
            // Call base class logic
            base.OnDropDown(e);

            // Check if we should resize the dropdownlist
            if (m_bResizeDropDownList)
            {
                int iIndex = 0;
                // The search starts from the current DropDownWidth, so measuring alone never
                // narrows the list. Each drop-down keeps the widest width seen so far.
                int iNewWidth = this.DropDownWidth;
                int iWidth = iNewWidth;
                System.Drawing.Graphics g = this.CreateGraphics();
                System.Drawing.Font font = this.Font;

                // Adds the scroll bar width only when there are more items than MaxDropDownItems,
                // since the list scrolls then. For example, 12 items with a limit of 8, 180-pixel
                // text and a 17-pixel bar give 197.
                int iVertScrollBarWidth = (this.Items.Count > this.MaxDropDownItems) ?
                    SystemInformation.VerticalScrollBarWidth : 0;

                String sText = null;

                // For loop that goes through all the items in the combobox, and see
                // which width is the widest one, and resize the dropdownlist accordingly.
                for (iIndex = 0; iIndex < this.Items.Count; iIndex++)
                {
                    // Measures each item's ToString, not its DisplayMember text.
                    sText = this.Items[iIndex].ToString();
                    iWidth = ( (int)g.MeasureString(sText, font).Width + 
                        iVertScrollBarWidth );
                    if (iWidth > iNewWidth)
                    {
                        iNewWidth = iWidth;
                    }
                }
                g.Dispose();

                // The cap applies only when MaximumWidth is positive. It can also bring the width
                // below the width the list had before.
                if (m_iMaximumWidth > 0 && iNewWidth > m_iMaximumWidth)
                {
                    iNewWidth = m_iMaximumWidth;
                }

                this.DropDownWidth = iNewWidth;
            }
        }
    }
}
