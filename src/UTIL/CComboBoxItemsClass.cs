using System;

namespace BRATEZA.UTIL
{
    /// <summary>
    /// Pairs a value shown in a list with the value that gets stored. ToString gives the shown
    /// value, so list controls display DisplayObject.
    /// </summary>
    public class CComboBoxItemsClass
    {
        private object m_oDisplayObject = null;
        private object m_oSaveObject = null;

        public CComboBoxItemsClass(
            object oDisplay, 
            object oSave)
        {
            m_oDisplayObject = oDisplay;
            m_oSaveObject = oSave;
        }

        public object DisplayObject
        {
            get
            {
                return m_oDisplayObject;
            }
        }

        public object SaveObject
        {
            get
            {
                return m_oSaveObject;
            }
        }

        /// <summary>
        /// Falls back to the type name when the display object is null or its ToString throws.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return m_oDisplayObject.ToString();
            }
            catch (System.Exception)
            {
                return base.ToString();
            }
        }

        /// <summary>
        /// Equality looks only at SaveObject, and the type of the left operand's SaveObject picks
        /// the rule. Strings compare by text. Ints compare by parsing both sides' text, so int 5
        /// and string "5" are equal. Anything else uses Equals. A null item or SaveObject equals
        /// only null.
        /// </summary>
        public static bool operator ==(
            CComboBoxItemsClass oValue1,
            CComboBoxItemsClass oValue2)
        {
            // A null item, or a null SaveObject, equals only another null.
            if ((object)oValue1 == null || (object)oValue2 == null)
            {
                return (object)oValue1 == (object)oValue2;
            }
            if (oValue1.SaveObject == null || oValue2.SaveObject == null)
            {
                return oValue1.SaveObject == oValue2.SaveObject;
            }

            if (oValue1.SaveObject is String)
            {
                if (oValue1.SaveObject.ToString().Equals(oValue2.SaveObject.ToString()))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (oValue1.SaveObject is int)
            {
                try
                {
                    if (int.Parse(oValue1.SaveObject.ToString()) == int.Parse(oValue2.SaveObject.ToString()))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    // A parse failure shows a message box and counts as not equal.
                    CMessageBox.Show(ex.Message);
                    return false;
                }
            }
            else
            {
                if (oValue1.SaveObject.Equals(oValue2.SaveObject))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gives the opposite of operator == by the same per-type rules, so each rule must be
        /// changed in both places. A parse failure counts as unequal here too.
        /// </summary>
        public static bool operator !=(
            CComboBoxItemsClass oValue1,
            CComboBoxItemsClass oValue2)
        {
            // A null item, or a null SaveObject, equals only another null.
            if ((object)oValue1 == null || (object)oValue2 == null)
            {
                return (object)oValue1 != (object)oValue2;
            }
            if (oValue1.SaveObject == null || oValue2.SaveObject == null)
            {
                return oValue1.SaveObject != oValue2.SaveObject;
            }

            if (oValue1.SaveObject is String)
            {
                if (oValue1.SaveObject.ToString().Equals(oValue2.SaveObject.ToString()))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (oValue1.SaveObject is int)
            {
                try
                {
                    if (int.Parse(oValue1.SaveObject.ToString()) == int.Parse(oValue2.SaveObject.ToString()))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (System.Exception ex)
                {
                    CMessageBox.Show(ex.Message);
                    return true;
                }
            }
            else
            {
                if (oValue1.SaveObject.Equals(oValue2.SaveObject))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
    }
}
