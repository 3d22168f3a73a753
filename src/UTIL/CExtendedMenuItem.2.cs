/*
 * Extends a Windows Forms menu item with an object payload and a modifier string; both
 * constructors start with no payload and an empty modifier, and disposal drops the payload
 * reference.
 */
using System.Windows.Forms;

namespace BRATEZA.UTIL
{
		public class CExtendedMenuItem : MenuItem
		{
				#region Datamembers

				private object m_oTag;
				private string m_sModifier;
		
				#endregion

				#region Properties
			
				public object Tag
				{
						get {
								return m_oTag;
						}
						set {
								m_oTag = value;
						}
				}
				public string Modifier
				{
						get {
								return m_sModifier;
						}
						set {
								m_sModifier = value;
						}
				}
				/// <summary>
				/// True exactly when a payload object is held; setting Tag back to null makes it
				/// read as absent again.
				/// </summary>
				public bool TagPresent
				{
						get {
								if (m_oTag != null) 
										return true;
								else 
										return false;
						}
				}
		#endregion

				#region Constructors

				public CExtendedMenuItem()
				{
						m_oTag = null;
						m_sModifier = "";
				}

				public CExtendedMenuItem(string sText) : base(sText)
				{
						m_oTag = null;
						m_sModifier = "";
				}

				#endregion

				#region "Destructors"

				protected override void Dispose(bool disposing)
				{
						m_oTag = null;
						base.Dispose(disposing);
				}

				#endregion
		}
}
