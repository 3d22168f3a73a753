using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests open windows under one X display, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRATEZA.UTIL.Tests
{
    /// <summary>
    /// Hands window messages to a control as its window would receive them.
    /// </summary>
    internal static class Ui
    {
        public const int WM_KEYDOWN = 0x100;
        public const int WM_KEYUP = 0x101;
        public const int WM_CHAR = 0x102;

        public static void Send(Control oControl, int iMsg, int iWParam)
        {
            object[] oArgs = { Message.Create(oControl.Handle, iMsg, (IntPtr)iWParam, IntPtr.Zero) };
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
    }
}
