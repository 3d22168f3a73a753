/*
 * Tests ComPort against a pseudo-terminal from Pty. ComPort opens the slave path, and the test
 * reads, writes and inspects the master end. Covers the line settings applied on open, bytes in
 * both directions, and a read that ends on timeout and pads with zeros. Also covers a closed port
 * giving up its handle and a device path that does not exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace BRATEZA.UTIL.Tests
{
    public class ComPortTests
    {
        [Fact]
        public void OpenPortAppliesTheSettingsAndClosePortCloses()
        {
            using (Pty oPty = new Pty())
            {
                ComPort oPort = new ComPort(oPty.SlavePath);
                oPort.BaudRate = BaudValues.CBR_9600;
                oPort.Size = 7;
                oPort.Parity = ParityValues.EVENPARITY;
                oPort.StopBits = StopBitValues.TWOSTOPBITS;

                oPort.OpenPort();

                Assert.True(oPort.Opened);
                uint iCFlag, iSpeed;
                oPty.Settings(out iCFlag, out iSpeed);
                // A pseudo-terminal keeps the speed and the stop bits; Linux always gives it
                // eight bits without parity, so those two cannot be read back here.
                Assert.Equal(Pty.B9600, iSpeed);
                // Masking with CSTOPB isolates the two-stop-bits flag from the rest of c_cflag.
                Assert.Equal(Pty.CSTOPB, iCFlag & Pty.CSTOPB);

                oPort.ClosePort();
                Assert.False(oPort.Opened);
            }
        }

        [Fact]
        public void ClosedPortLetsGoOfItsHandle()
        {
            using (Pty oPty = new Pty())
            {
                ComPort oPort = new ComPort(oPty.SlavePath);
                oPort.OpenPort();
                oPort.ClosePort();

                // The next port opened gets the handle number that the closed one had.
                ComPort oNext = new ComPort(oPty.SlavePath);
                oNext.OpenPort();
                // Closing oPort a second time: if it still held the old handle number, now reused
                // by oNext, this would close oNext's descriptor and "ok" would never reach the
                // master.
                oPort.ClosePort();
                oNext.WriteBytes(Encoding.ASCII.GetBytes("ok"));

                Assert.Equal("ok", Encoding.ASCII.GetString(oPty.Read(2)));
                oNext.ClosePort();
            }
        }

        [Fact]
        public void WriteBytesArriveAtTheOtherEnd()
        {
            using (Pty oPty = new Pty())
            {
                ComPort oPort = new ComPort(oPty.SlavePath);
                oPort.OpenPort();

                oPort.WriteBytes(Encoding.ASCII.GetBytes("hello"));

                Assert.Equal("hello", Encoding.ASCII.GetString(oPty.Read(5)));
                oPort.ClosePort();
            }
        }

        [Fact]
        public void ReadBytesGivesWhatCameAndZerosAfterTheTimeout()
        {
            using (Pty oPty = new Pty())
            {
                ComPort oPort = new ComPort(oPty.SlavePath);
                // The timing check below expects this setting to end a read after roughly one
                // second.
                oPort.ReadTimeout = 1;
                oPort.OpenPort();

                oPty.Write(Encoding.ASCII.GetBytes("abc"));
                Assert.Equal(Encoding.ASCII.GetBytes("abc"), oPort.ReadBytes(3));

                oPty.Write(Encoding.ASCII.GetBytes("xy"));
                Stopwatch oWatch = Stopwatch.StartNew();
                // The port must not wait for bytes that never come: ReadTimeout ends the read.
                Task<byte[]> oRead = Task.Run(() => oPort.ReadBytes(4));
                // The five-second wait keeps a read that never ends from hanging the test.
                Assert.True(oRead.Wait(5000), "ReadBytes still waits for a byte.");

                // Four bytes were asked for and two arrived, so the last two slots stay zero.
                Assert.Equal(new byte[] { (byte)'x', (byte)'y', 0, 0 }, oRead.Result);
                Assert.InRange(oWatch.ElapsedMilliseconds, 900, 5000);
                oPort.ClosePort();
            }
        }

        [Fact]
        public void MissingPortStaysClosedAndWriteOnlyReportsTheHandle()
        {
            ComPort oPort = new ComPort("/dev/no-such-port");
            oPort.OpenPort();
            // Opening a missing device does not throw; the port just stays closed.
            Assert.False(oPort.Opened);

            TextWriter oConsole = Console.Out;
            StringWriter oOutput = new StringWriter();
            Console.SetOut(oOutput);
            try
            {
                oPort.WriteBytes(new byte[] { 1 });
            }
            finally
            {
                Console.SetOut(oConsole);
            }
            // On a closed port, WriteBytes prints one line to the console instead of throwing.
            Assert.Equal("Invalid Handle" + Environment.NewLine, oOutput.ToString());
        }
    }
}
