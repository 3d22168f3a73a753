using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

// The tests open windows under one X display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRATEZA.UTIL.Tests
{
    /// <summary>
    /// Hands window messages to a control as its window would receive them, and answers the
    /// message box that a call opens.
    /// </summary>
    internal static class Ui
    {
        public const int WM_KEYDOWN = 0x100;
        public const int WM_KEYUP = 0x101;
        public const int WM_CHAR = 0x102;
        public const int WM_LBUTTONDOWN = 0x201;

        public static void Send(Control oControl, int iMsg, int iWParam, int iLParam = 0)
        {
            object[] oArgs = { Message.Create(oControl.Handle, iMsg, (IntPtr)iWParam, (IntPtr)iLParam) };
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(oControl, oArgs);
        }

        public static void Type(Control oControl, string sText)
        {
            foreach (char c in sText)
            {
                Send(oControl, WM_CHAR, c);
            }
        }

        /// <summary>
        /// A key press as the message loop hands it to the form before the focused control.
        /// </summary>
        public static void Press(Form oForm, Keys eKey)
        {
            Message oMessage = Message.Create(oForm.Handle, WM_KEYDOWN, (IntPtr)eKey, IntPtr.Zero);
            oForm.PreProcessMessage(ref oMessage);
        }

        /// <summary>
        /// Runs oShow, and once the modal box it opens is shown hands the box to oAnswer, which
        /// must close it. A failing answer, or a box still open five seconds later, closes the
        /// box and fails the call instead of leaving it waiting.
        /// </summary>
        public static T Answer<T>(Func<T> oShow, Action<Form> oAnswer)
        {
            Form oAnswered = null;
            int iTicks = 0;
            ExceptionDispatchInfo oFailure = null;
            Timer oTimer = new Timer();
            oTimer.Interval = 100;
            oTimer.Tick += delegate
            {
                Form oBox = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (oBox == null)
                {
                    return;
                }
                if (oAnswered != oBox)
                {
                    oAnswered = oBox;
                    try
                    {
                        oAnswer(oBox);
                    }
                    catch (Exception ex)
                    {
                        oFailure = ExceptionDispatchInfo.Capture(ex);
                        oBox.Close();
                    }
                }
                else if (++iTicks == 50)
                {
                    oFailure = ExceptionDispatchInfo.Capture(new TimeoutException("The box stayed open."));
                    oBox.Close();
                }
            };
            oTimer.Start();
            T oResult;
            try
            {
                oResult = oShow();
            }
            finally
            {
                oTimer.Dispose();
            }
            if (oFailure != null)
            {
                oFailure.Throw();
            }
            return oResult;
        }

        /// <summary>
        /// The box's visible buttons from left to right.
        /// </summary>
        public static Button[] Buttons(Form oBox)
        {
            return oBox.Controls.OfType<Button>().Where(b => b.Visible).OrderBy(b => b.Left).ToArray();
        }

        public static void Click(Form oBox, string sText)
        {
            Buttons(oBox).Single(b => b.Text == sText).PerformClick();
        }
    }
}
