/*
 * Combo box that drops key-up messages and reads an item's value or display text by moving
 * SelectedIndex to that item inside BeginUpdate/EndUpdate and then setting it back. The readers do
 * not throw on read failures: they show the exception in a message box and return what they have
 * so far. The exception is the integer-index overloads, which throw IndexOutOfRangeException
 * before any selection changes. Because the readers work by changing the selection,
 * selection-change events fire during each read.
 */
using System;
using System.Windows.Forms;

namespace BRATEZA.UTIL
{
	public class CDataGridComboBox : ComboBox
	{
		#region Declaring Constants...

		const int WM_KEYUP = 257;

		#endregion

		#region Inherited Functions...

		protected override void WndProc(ref Message message) 
		{
			// WM_KEYUP (257) returns here without reaching the base combo box's message handling.
			if (message.Msg == WM_KEYUP)
				return;

            base.WndProc(ref message);
		}

		#endregion
		#region Functions to get Value & Display Texts...
		/// <summary>
		/// Selects the item, reads it, then restores the old index. BeginUpdate stops redrawing,
		/// but selection-change events still fire. On error a message box is shown, the old index
		/// restored and an empty string returned.
		/// </summary>
		public string GetValueText(int iIndex)
		{
			string	sValue = string.Empty;
			int		iOldSelIndex = -1;

			if (iIndex < 0 || iIndex >= Items.Count)
			{
				throw (new IndexOutOfRangeException("Invalid index."));
			}

			try
			{
				BeginUpdate();

				iOldSelIndex = SelectedIndex;
				
				SelectedIndex = iIndex;
				sValue = SelectedValue.ToString();

				SelectedIndex = iOldSelIndex;
			}
			catch (Exception oEx)
			{
				SelectedIndex = iOldSelIndex;
				MessageBox.Show(oEx.ToString());
			}
			finally
			{
				EndUpdate();
			}

			return sValue;
		}
		public string GetDisplayText(int iIndex)
		{
			string	sValue = string.Empty;
			int		iOldSelIndex = -1;

			if (iIndex < 0 || iIndex >= Items.Count)
			{
				throw (new IndexOutOfRangeException("Invalid index."));
			}

			try
			{
				BeginUpdate();

				iOldSelIndex = SelectedIndex;
				
				SelectedIndex = iIndex;
				sValue = SelectedItem.ToString();

				SelectedIndex = iOldSelIndex;
			}
			catch (Exception oEx)
			{
				MessageBox.Show(oEx.ToString());
			}
			finally
			{
				EndUpdate();
			}

			return sValue;
		}
		public string GetDisplayText(object value)
		{
			string	sValue = string.Empty;
			int		iOldSelIndex = -1;

			try
			{
				BeginUpdate();

				iOldSelIndex = SelectedIndex;
				
				// The item is found by value rather than index. A null value throws inside the
				// try, so the catch shows it and an empty string is returned.
				SelectedValue = value.ToString();

				sValue = SelectedItem.ToString();

				SelectedIndex = iOldSelIndex;
			}
			catch (Exception oEx)
			{
				SelectedIndex = iOldSelIndex;
				MessageBox.Show(oEx.ToString());
			}
			finally
			{
				EndUpdate();
			}

			return sValue;
		}
		public string[] GetDisplayText()
		{
			// The array is sized from Items.Count up front. If the loop is interrupted, the
			// entries not yet reached stay null. For example, with 3 items and a failure at index
			// 1, only element 0 is filled.
			string[]	saValue = new string[Items.Count];
			int			iOldSelIndex = -1;
			int			i = 0;

			try
			{
				BeginUpdate();
				
				iOldSelIndex = SelectedIndex;

				for (i=0;i<Items.Count;i++)
				{
					SelectedIndex = i;
					saValue[i] = SelectedItem.ToString();
				}

				SelectedIndex = iOldSelIndex;
			}
			catch (Exception oEx)
			{
				MessageBox.Show(oEx.ToString());
			}
			finally
			{
				EndUpdate();
			}

			return saValue;
		}

		#endregion
	}
}
