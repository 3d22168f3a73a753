/*
 * Drives CMessageBox.Show through Ui.Answer. Show blocks while the box is open, so Ui.Answer finds
 * the open modal box, checks it, and dismisses it by a click or a key; the test then checks the
 * value Show returned. Covers the caption, button labels and their order, Escape and Enter,
 * disabling of the owner form, and labels taken from a .resx file named in the registry.
 * CMessageBox keeps OwnerForm and its label language between calls, so a test that changes them
 * restores them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class CMessageBoxTests
    {
        /// <summary>
        /// The registry key where the resource test writes the MessageBoxResource value; its whole
        /// top-level tree under SOFTWARE is deleted afterwards.
        /// </summary>
        private const string SETUP_KEY = "SOFTWARE\\Ixdalin\\VALMEMEX\\Setup";

        private static string[] Labels(Form oBox)
        {
            // Ui.Buttons sorts the visible buttons by Left, so the labels come out left to right.
            return Ui.Buttons(oBox).Select(b => b.Text).ToArray();
        }

        [Fact]
        public void ShowReturnsTheButtonClickedWithLabelsInOrder()
        {
            string sTitle = null;
            string[] saLabels = null;

            DialogResult oResult = Ui.Answer(
                () => CMessageBox.Show("Save the changes?", "Caption",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question),
                oBox =>
                {
                    sTitle = oBox.Text;
                    saLabels = Labels(oBox);
                    // Labels carry the '&' mnemonic prefix, so the click must name "&No", not
                    // "No".
                    Ui.Click(oBox, "&No");
                });

            Assert.Equal(DialogResult.No, oResult);
            Assert.Equal("Caption", sTitle);
            Assert.Equal(new[] { "&Yes", "&No", "&Cancel" }, saLabels);
        }

        [Fact]
        public void EmptyCaptionGivesTheEntryAssemblyName()
        {
            string sTitle = null;

            Ui.Answer(() => CMessageBox.Show("Done", ""), oBox =>
            {
                sTitle = oBox.Text;
                Ui.Click(oBox, "&OK");
            });

            // With an empty caption the box takes the entry assembly's name as its title.
            Assert.Equal(Assembly.GetEntryAssembly().GetName().Name, sTitle);
        }

        [Fact]
        public void EscapeClosesWithCancelEvenWithoutCancelButton()
        {
            DialogResult oResult = Ui.Answer(
                () => CMessageBox.Show("Go on?", "Caption", MessageBoxButtons.YesNo),
                oBox => Ui.Press(oBox, Keys.Escape));

            // A YesNo box has no Cancel button, yet Escape still ends it with Cancel.
            Assert.Equal(DialogResult.Cancel, oResult);
        }

        [Fact]
        public void DefaultButtonIsTheAcceptButton()
        {
            DialogResult oResult = Ui.Answer(
                () => CMessageBox.Show("Go on?", "Caption", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2),
                oBox => Ui.Press(oBox, Keys.Enter));

            // Button2 of YesNoCancel is No, so Enter on the default button returns No.
            Assert.Equal(DialogResult.No, oResult);
        }

        [Fact]
        public void OwnerFormIsDisabledWhileTheBoxIsOpen()
        {
            using (Form oOwner = new Form())
            {
                oOwner.Show();
                bool bEnabledWhileOpen = true;
                CMessageBox.OwnerForm = oOwner;

                Ui.Answer(() => CMessageBox.Show("Busy"), oBox =>
                {
                    // Read inside the answer, while the box is still open.
                    bEnabledWhileOpen = oOwner.Enabled;
                    Ui.Click(oBox, "&OK");
                });

                Assert.False(bEnabledWhileOpen);
                Assert.True(oOwner.Enabled);
                // After Show returns, the owner is enabled again and OwnerForm has been reset to
                // null.
                Assert.Null(CMessageBox.OwnerForm);
            }
        }

        private static void WriteLabels(string sFile, string sYes, string sNo)
        {
            using (ResXResourceWriter oWriter = new ResXResourceWriter(sFile))
            {
                oWriter.AddResource("Yes", sYes);
                oWriter.AddResource("No", sNo);
            }
        }

        /// <summary>
        /// Reads the labels of a YesNo box and dismisses it with Escape, whose result is ignored.
        /// </summary>
        private static string[] YesNoLabels()
        {
            string[] saLabels = null;
            Ui.Answer(() => CMessageBox.Show("Go on?", "Caption", MessageBoxButtons.YesNo), oBox =>
            {
                saLabels = Labels(oBox);
                Ui.Press(oBox, Keys.Escape);
            });
            return saLabels;
        }

        [Fact]
        public void RegisteredResourceFileAndItsCultureFolderReplaceTheLabels()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string sNeutral = Path.Combine(sFolder, "labels.resx");
            // The culture folder sits beside the neutral file and holds a file of the same name.
            Directory.CreateDirectory(Path.Combine(sFolder, "DE-DE"));
            WriteLabels(sNeutral, "Sure", "Nope");
            WriteLabels(Path.Combine(Path.Combine(sFolder, "DE-DE"), "labels.resx"), "Ja", "Nein");
            CultureInfo oCulture = Thread.CurrentThread.CurrentUICulture;
            RegistryKey oKey = Registry.LocalMachine.CreateSubKey(SETUP_KEY);
            try
            {
                // A registered file that does not exist: the embedded labels.
                oKey.SetValue("MessageBoxResource", Path.Combine(sFolder, "missing.resx"));
                // UpdateLanguage rereads the registry value. A path that does not exist leaves the
                // embedded labels in place.
                CMessageBox.UpdateLanguage();
                Assert.Equal(new[] { "&Yes", "&No" }, YesNoLabels());

                oKey.SetValue("MessageBoxResource", sNeutral);
                CMessageBox.UpdateLanguage();
                // The box adds the '&' prefix itself, so "Sure" shows as "&Sure".
                Assert.Equal(new[] { "&Sure", "&Nope" }, YesNoLabels());

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                // Changing the UI culture alone, with no UpdateLanguage call, already picks the
                // file in the culture folder.
                Assert.Equal(new[] { "&Ja", "&Nein" }, YesNoLabels());

                CMessageBox.SetToDefaultLanguage();
                // SetToDefaultLanguage goes back to the neutral registered file, even though the
                // culture is still de-DE.
                Assert.Equal(new[] { "&Sure", "&Nope" }, YesNoLabels());
            }
            finally
            {
                // Cleanup runs in this order: restore the culture, then delete the key, then call
                // UpdateLanguage so later tests get the embedded labels, and only then remove the
                // files.
                Thread.CurrentThread.CurrentUICulture = oCulture;
                oKey.Close();
                Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\Ixdalin");
                CMessageBox.UpdateLanguage();
                Directory.Delete(sFolder, true);
            }
        }
    }
}
