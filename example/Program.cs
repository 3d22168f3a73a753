/*
 * Builds one window with an integer text box, a two-item combo box, a button and a label, then
 * runs the message loop on it until the window closes. Each click on the button asks a
 * Yes/No/Cancel question through CMessageBox. The question quotes the text box's current text. The
 * returned DialogResult is written into the label.
 */
using System;
using System.Windows.Forms;
using BRATEZA.PanelConfig.Common;
using BRATEZA.UTIL;

namespace BRATEZA.Example
{
    /// <summary>
    /// A form with the library's controls and a button that asks through CMessageBox.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Form oForm = new Form();
            oForm.Text = "BRATEZA example";
            oForm.ClientSize = new System.Drawing.Size(320, 120);

            IntegerTextBox oNumber = new IntegerTextBox();
            oNumber.SetBounds(12, 12, 140, 20);

            VALMEMEXComboBox oChoice = new VALMEMEXComboBox();
            oChoice.SetBounds(168, 12, 140, 21);
            oChoice.Items.Add(new CComboBoxItemsClass("A rather long first choice", 1));
            oChoice.Items.Add(new CComboBoxItemsClass("Second", 2));
            // Selecting index 0 makes the combo start out showing the long first item rather than
            // an empty box.
            oChoice.SelectedIndex = 0;

            Label oAnswer = new Label();
            oAnswer.SetBounds(12, 84, 296, 20);

            Button oAsk = new Button();
            oAsk.Text = "Ask";
            oAsk.SetBounds(12, 48, 80, 23);
            oAsk.Click += delegate
            {
                // The handler reads oNumber.Text when the button is clicked, not when the handler
                // is attached.
                DialogResult oResult = CMessageBox.Show("Save the number " + oNumber.Text + "?",
                    "Example", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // The DialogResult prints by name, for example "Answer: Cancel".
                oAnswer.Text = "Answer: " + oResult;
            };

            oForm.Controls.AddRange(new Control[] { oNumber, oChoice, oAsk, oAnswer });
            Application.Run(oForm);
        }
    }
}
