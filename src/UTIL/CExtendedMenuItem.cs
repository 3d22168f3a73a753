using System;

namespace BRATEZA.UTIL
{
    // The one and only purpose of this class is to allow the programmer to
    // connect extra data to the menu item. So no biggy between right-click
    // and left-click or what so ever, it is just a menu item.

    /**
     * Description: This class extends the MenuItem control, the only thing it does
     *              more than the normal MenuItem control is storing a "tag". Nothing
     *              fancy is going on here.
    **/
    public class CExtendedMenuItem : System.Windows.Forms.MenuItem
    {
        private object m_oTag;
        private string m_sModifier;

        /// <summary>
        /// This hides MenuItem's own Tag. Code holding a base MenuItem reference reads the base
        /// property, not this one.
        /// </summary>
        public object Tag
        {
            get
            {
                return m_oTag;
            }
            set
            {
                m_oTag = value;
            }
        }
        public string Modifier
        {
            get
            {
                return m_sModifier;
            }
            set
            {
                m_sModifier = value;
            }
        }

        /// <summary>
        /// True for any non-null tag, including an empty string or zero.
        /// </summary>
        public bool TagPresent
        {
            get
            {
                if (m_oTag == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public CExtendedMenuItem()
        {
            m_oTag = null;
            // Both constructors start Modifier as an empty string rather than null.
            m_sModifier = String.Empty;
        }

        public CExtendedMenuItem(string sText) : base(sText)
        {
            m_oTag = null;
            m_sModifier = String.Empty;
        }

        /// <summary>
        /// The tag is released so that the item no longer holds a reference to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            m_oTag = null;
            base.Dispose(disposing);
        }
    }
}
