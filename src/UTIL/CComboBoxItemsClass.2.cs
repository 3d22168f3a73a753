using System;

namespace BRATEZA.UTIL
{
    /// <summary>
    /// THE CLASS IS AN ITEM HOLDER FOR COMBO BOXES, WHICH DISPLAY AND SAVE OBJECTS SEPERATELY
    /// </summary>
    public class CComboBoxItemsClass
		{
				#region DEFINES

				private object m_oDisplayObject;
				/// <summary>
				/// OBJECT TO DISPLAY IN THE COMBO BOX
				/// </summary>
				public object DisplayObject
				{
						get { return m_oDisplayObject; }
				}

				private object m_oSaveObject;
				/// <summary>
				/// OBJECT TO SAVE IN THE SELECTED COMBO BOX ITEM
				/// </summary>
				public object SaveObject
				{
						get { return m_oSaveObject; }
				}
				#endregion

				#region METHODS & INITS
				/// <SUMMARY>
				/// THE CLASS IS AN ITEM HOLDER FOR COMBO BOXES, WHICH DISPLAY AND SAVE OBJECTS SEPERATELY
				/// </SUMMARY>
				/// <PARAM name="oDisplay">OBJECT TO DISPLAY IN THE COMBO BOX</PARAM>
				/// <PARAM name="oSave">OBJECT TO SAVE IN THE SELECTED COMBO BOX ITEM</PARAM>
				public CComboBoxItemsClass(object oDisplay, object oSave)
				{
						m_oDisplayObject = oDisplay;
						m_oSaveObject = oSave;
				}
				/// <SUMMARY>
				/// Return Display object that was formerly set by the user at the time of construction
				/// </SUMMARY>
				public override string ToString()
				{
						// Falls back to the type name when the display object is null.
						try
						{
								return m_oDisplayObject.ToString();
						}
						catch (Exception)
						{
								return base.ToString();
						}
				}

				#endregion

				#region OPERATORS

				/// <summary>
				/// Compares by SaveObject only, choosing the rule from the left operand's type; a
				/// null operand or null SaveObject equals only null.
				/// </summary>
				public static bool    operator    ==(CComboBoxItemsClass oValue1, CComboBoxItemsClass oValue2)
				{
            // A null item, or a null SaveObject, equals only another null.
            if ((object)oValue1 == null || (object)oValue2 == null)
                return (object)oValue1 == (object)oValue2;
            if (oValue1.SaveObject == null || oValue2.SaveObject == null)
                return oValue1.SaveObject == oValue2.SaveObject;

            if (oValue1.SaveObject is string)
            {
                // Strings match by text, so a right value of 5 equals a left "5".
                if (oValue1.SaveObject.ToString().Equals(oValue2.SaveObject.ToString()))
                    return true;
                else
                    return false;
            }
            else if (oValue1.SaveObject is int)
            {
                try
                {
                    // Both sides are parsed as text, so an int 5 on the left equals a string "5"
                    // on the right.
                    if (int.Parse(oValue1.SaveObject.ToString()) == int.Parse(oValue2.SaveObject.ToString()))
                        return true;
                    else
                        return false;
                }
                catch (Exception e)
                {
                    // A right value that does not parse as int shows a message box and counts as
                    // unequal.
                    CMessageBox.Show(e.Message);
                    return false;
                }
            }
            else
            {
                if (oValue1.SaveObject.Equals(oValue2.SaveObject))
                    return true;
                else
                    return false;
            }
				}

				/// <summary>
				/// Mirrors the equality rules with inverted results.
				/// </summary>
				public static bool    operator    !=(CComboBoxItemsClass oValue1, CComboBoxItemsClass oValue2)
				{
            // A null item, or a null SaveObject, equals only another null.
            if ((object)oValue1 == null || (object)oValue2 == null)
                return (object)oValue1 != (object)oValue2;
            if (oValue1.SaveObject == null || oValue2.SaveObject == null)
                return oValue1.SaveObject != oValue2.SaveObject;

            if (oValue1.SaveObject is string)
            {
                if (oValue1.SaveObject.ToString().Equals(oValue2.SaveObject.ToString()))
                    return false;
                else
                    return true;
            }
            else if (oValue1.SaveObject is int)
            {
                try
                {
                    if (int.Parse(oValue1.SaveObject.ToString()) == int.Parse(oValue2.SaveObject.ToString()))
												return false;
                    else
												return true;
                }
                catch (Exception e)
                {
                    // A parse failure counts as unequal here too.
                    CMessageBox.Show(e.Message);
                    return true;
                }
						}
						else
						{
								if (oValue1.SaveObject.Equals(oValue2.SaveObject))
										return false;
								else
										return true;
						}
				}

				#endregion
		}
}
