/*
 * Opens a pseudo-terminal pair through libc calls and exposes the slave device path. The master
 * descriptor stays with the test for its own reads, writes and settings checks. The constructor
 * needs posix_openpt, grantpt and unlockpt all to succeed before ptsname gives the path. Dispose
 * closes the master.
 */
using System;
using System.Runtime.InteropServices;

namespace BRATEZA.UTIL.Tests
{
    /// <summary>
    /// A pseudo-terminal pair from libc: ComPort opens SlavePath, the test holds the master.
    /// </summary>
    internal sealed class Pty : IDisposable
    {
        private const int O_RDWR = 2;
        /// <summary>
        /// O_NOCTTY keeps the terminal from becoming the process's controlling terminal.
        /// </summary>
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;
        public const uint CSTOPB = 0x40;
        /// <summary>
        /// B9600 is the speed code that cfgetospeed returns, not a baud count.
        /// </summary>
        public const uint B9600 = 13;

        /// <summary>
        /// Sequential layout matches the field order of C's struct pollfd.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc")] private static extern int posix_openpt(int iFlags);
        [DllImport("libc")] private static extern int grantpt(int iFd);
        [DllImport("libc")] private static extern int unlockpt(int iFd);
        [DllImport("libc")] private static extern IntPtr ptsname(int iFd);
        /// <summary>
        /// struct termios is passed as a raw byte buffer and read by offset.
        /// </summary>
        [DllImport("libc")] private static extern int tcgetattr(int iFd, byte[] byTermios);
        [DllImport("libc")] private static extern uint cfgetospeed(byte[] byTermios);
        [DllImport("libc")] private static extern int poll(ref PollFd oFd, uint iCount, int iTimeout);
        [DllImport("libc")] private static extern IntPtr read(int iFd, byte[] byBuffer, UIntPtr iCount);
        [DllImport("libc")] private static extern IntPtr write(int iFd, byte[] byBuffer, UIntPtr iCount);
        [DllImport("libc")] private static extern int close(int iFd);

        private readonly int m_iMaster;

        public string SlavePath { get; private set; }

        public Pty()
        {
            m_iMaster = posix_openpt(O_RDWR | O_NOCTTY);
            if (m_iMaster < 0 || grantpt(m_iMaster) != 0 || unlockpt(m_iMaster) != 0)
            {
                throw new InvalidOperationException("No pseudo-terminal.");
            }
            SlavePath = Marshal.PtrToStringAnsi(ptsname(m_iMaster));
        }

        /// <summary>
        /// The line settings of the pair, as the slave side has them: c_cflag and the speed code.
        /// </summary>
        public void Settings(out uint iCFlag, out uint iSpeed)
        {
            // The buffer is larger than struct termios, so tcgetattr cannot write past it. c_cflag
            // sits at byte offset 8, after the 4-byte c_iflag and c_oflag.
            byte[] byTermios = new byte[256];
            tcgetattr(m_iMaster, byTermios);
            iCFlag = BitConverter.ToUInt32(byTermios, 8);
            iSpeed = cfgetospeed(byTermios);
        }

        public void Write(byte[] byData)
        {
            // The count that write returns is not checked.
            write(m_iMaster, byData, (UIntPtr)byData.Length);
        }

        /// <summary>
        /// What has arrived from the slave side within two seconds, while the slave side is open.
        /// </summary>
        public byte[] Read(int iCount)
        {
            byte[] byBuffer = new byte[iCount];
            int iRead = 0;
            PollFd oFd = new PollFd { fd = m_iMaster, events = POLLIN };
            // Each poll waits up to two seconds. The loop stops once iCount bytes have arrived or
            // a wait ends with nothing readable.
            while (iRead < iCount && poll(ref oFd, 1, 2000) > 0)
            {
                byte[] byPart = new byte[iCount - iRead];
                int iPart = (int)read(m_iMaster, byPart, (UIntPtr)byPart.Length);
                // A read of zero bytes or an error ends the loop.
                if (iPart <= 0)
                {
                    break;
                }
                Array.Copy(byPart, 0, byBuffer, iRead, iPart);
                iRead += iPart;
            }
            // The array is trimmed to what arrived, so the caller sees a shorter result.
            Array.Resize(ref byBuffer, iRead);
            return byBuffer;
        }

        public void Dispose()
        {
            close(m_iMaster);
        }
    }
}
