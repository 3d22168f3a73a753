using System;
using System.Runtime.InteropServices;

namespace BRATEZA.UTIL
{
    public enum BaudValues
    {
        CBR_110 = 110,
        CBR_300 = 300,
        CBR_600 = 600,
        CBR_1200 = 1200,
        CBR_2400 = 2400,
        CBR_4800 = 4800,
        CBR_9600 = 9600,
        CBR_14400 = 14400,
        CBR_19200 = 19200,
        CBR_38400 = 38400,
        CBR_56000 = 56000,
        CBR_57600 = 57600,
        CBR_115200 = 115200,
        CBR_128000 = 128000,
        CBR_256000 = 256000
    }

    /// <summary>
    /// Cast straight to a byte for DCB.Parity, so the numbers must keep the Win32 parity codes.
    /// </summary>
    public enum ParityValues
    {
        NOPARITY = 0,
        ODDPARITY = 1,
        EVENPARITY = 2,
        MARKPARITY = 3,
        SPACEPARITY = 4
    }

    /// <summary>
    /// Cast straight to a byte for DCB.StopBits, so the numbers must keep the Win32 stop-bit codes.
    /// </summary>
    public enum StopBitValues
    {
        ONESTOPBIT = 0,
        ONE5STOPBITS = 1,
        TWOSTOPBITS = 2
    }

	public class ComPort
	{
		/// <summary>
		/// Passed by ref to kernel32, so field order and sizes must match the native structure.
		/// </summary>
		private struct DCB 
		{
			public int DCBlength; 
			public int BaudRate; 
			public uint flags; 
			public ushort wReserved; 
			public ushort XonLim; 
			public ushort XoffLim;
			public byte ByteSize; 
			public byte Parity;
			public byte StopBits; 
			public char XonChar; 
			public char XoffChar; 
			public char ErrorChar; 
			public char EofChar; 
			public char EvtChar; 
			public ushort wReserved1; 
		}

		private struct COMMTIMEOUTS 
		{
			public int ReadIntervalTimeout; 
			public int ReadTotalTimeoutMultiplier; 
			public int ReadTotalTimeoutConstant; 
			public int WriteTotalTimeoutMultiplier; 
			public int WriteTotalTimeoutConstant; 
		}

        private struct OVERLAPPED 
		{
			public int Internal; 
			public int InternalHigh; 
			public int Offset; 
			public int OffsetHigh; 
			public int hEvent; 
		}

		[DllImport("kernel32.dll")] 
		private static extern int CreateFile (string lpFileName, 
			uint dwDesiredAccess,
			int dwShareMode, 
			int lpSecurityAttributes, 
			int dwCreationDisposition, 
			int dwFlagsAndAttributes , 
			int hTemplateFile); 
 
		[DllImport("kernel32.dll")] 
		private static extern bool GetCommState(int hFile, ref DCB lpDCB); 

		[DllImport("kernel32.dll")] 
		private static extern bool BuildCommDCB(string lpDef, ref DCB lpDCB); 

		[DllImport("kernel32.dll")] 
		private static extern bool SetCommState(int hFile, ref DCB lpDCB); 

		[DllImport("kernel32.dll")] 
		private static extern bool GetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts); 
 
		[DllImport("kernel32.dll")] 
		private static extern bool SetCommTimeouts(int hFile, ref COMMTIMEOUTS lpCommTimeouts); 

		[DllImport("kernel32.dll")] 
		private static extern bool ReadFile(int hFile, 
			ref byte lpBuffer, 
			int nNumberOfBytesToRead, 
			ref int lpNumberOfBytesRead, 
			ref OVERLAPPED lpOverlapped); 

		[DllImport("kernel32.dll")] 
		private static extern bool WriteFile(int hFile, 
			byte[] lpBuffer, 
			int nNumberOfBytesToWrite, 
			ref int lpNumberOfBytesWritten , 
			ref OVERLAPPED lpOverlapped); 

		[DllImport("kernel32.dll")] 
		private static extern bool CloseHandle(int hObject); 

		[DllImport("kernel32.dll")] 
		private static extern bool EscapeCommFunction(int hFile , int dwFunc);

		[DllImport("kernel32.dll")] 
		private static extern uint GetLastError(); 

		[DllImport("kernel32.dll")] 
		private static extern void Sleep(int dwMilliseconds); 

		private const uint GENERIC_READ = 0x80000000; 
		private const uint GENERIC_WRITE = 0x40000000;
		private const int OPEN_EXISTING = 3; 
		private const int INVALID_HANDLE_VALUE = -1; 
		private const int SETXOFF = 1; 
		private const int SETXON = 2; 
		private const int SETRTS = 3; 
		private const int CLRRTS = 4; 
		private const int SETDTR = 5; 
		private const int CLRDTR = 6; 
		private const int RESETDEV = 7; 
		private const int SETBREAK = 8; 
		private const int CLRBREAK = 9; 

		private const int MAXDWORD = unchecked((int) 0xffffffff); 

		private string sPort;
        private BaudValues bvBaudRate;
		private byte bySize;
        private ParityValues pvParity;
        private StopBitValues sbvStopBits;
		private int iReadTimeout;
		private int hCommPortHandle;

		private bool bOpened;


		/// <summary>
		/// Each setter reapplies the port state. Before OpenPort the handle is
		/// INVALID_HANDLE_VALUE, so those calls fail and the values take effect when the port
		/// opens.
		/// </summary>
		public BaudValues BaudRate 
		{
			get 
			{
				return bvBaudRate;
			}

			set 
			{
				bvBaudRate = value;
				SetDCBSettings();
			}
		}

		public byte Size 
		{
			get 
			{
				return bySize;
			}

			set 
			{
				bySize = value;
				SetDCBSettings();
			}
		}

		public ParityValues Parity 
		{
			get 
			{
				return pvParity;
			}

			set 
			{
				pvParity = value;
				SetDCBSettings();
			}
		}

		public StopBitValues StopBits 
		{
			get 
			{
				return sbvStopBits;
			}
			set 
			{
				sbvStopBits = value;
				SetDCBSettings();
			}
		}

		/// <summary>
		/// Seconds. This value is not written to the port. ReadBytes uses it as its idle limit.
		/// </summary>
		public int ReadTimeout 
		{
			get 
			{
				return iReadTimeout;
			}
			set 
			{
				iReadTimeout = value;
			}
		}

		public string Port
		{
			get 
			{
				return sPort;
			}
			set 
			{
				sPort = value;
				SetDCBSettings();
			}
		}

		public bool Opened
		{
			get
			{
				return bOpened;
			}
		}

		// Constructor
		public ComPort() 
		{
			hCommPortHandle = INVALID_HANDLE_VALUE;
				
			sPort = "com1";
			bvBaudRate = BaudValues.CBR_2400;
			bySize = 8;
            pvParity = ParityValues.NOPARITY;
            sbvStopBits = StopBitValues.ONESTOPBIT;
			iReadTimeout = 30; // seconds
		}

		public ComPort(string comPort) 
		{
			hCommPortHandle = INVALID_HANDLE_VALUE;

			sPort = comPort;
			bvBaudRate = BaudValues.CBR_2400;
			bySize = 8;
            pvParity = ParityValues.NOPARITY;
            sbvStopBits = StopBitValues.ONESTOPBIT;
			iReadTimeout = 30; // seconds
		}

		// Methods
		public void OpenPort()
		{
			// Opens an existing device for read and write with share mode 0, so no other handle
			// can hold the port at the same time. A handle still open is closed first.
			ClosePort();
			hCommPortHandle = CreateFile(sPort, 
				GENERIC_READ | GENERIC_WRITE,
				0, 
				0, 
				OPEN_EXISTING,
				0, 
				0);

			// On failure no settings are applied and Opened stays false. Callers must check
			// Opened.
			if (hCommPortHandle == INVALID_HANDLE_VALUE) 
			{
				bOpened = false;
				return ;
			}

            // Timeouts and line settings are applied only once the handle is valid. DTR and RTS
            // are raised after the state is set.
            SetTimeOut();

			SetDCBSettings();
			EscapeCommFunction(hCommPortHandle, SETDTR);
			EscapeCommFunction(hCommPortHandle, SETRTS);

            bOpened = true;
		}

		/// <summary>
		/// Reads the current state first so that fields not set here keep the driver's values.
		/// Flags are rebuilt from zero: binary mode is always on, parity checking is on only when
		/// parity is not NOPARITY, DTR and RTS control are enabled so that the lines OpenPort
		/// raises stay up, and every other flag bit is cleared.
		/// </summary>
		private void SetDCBSettings()
		{
			DCB dcbVals;

			dcbVals = new DCB();
			GetCommState(hCommPortHandle, ref dcbVals);

			dcbVals.BaudRate = (int) bvBaudRate ;

			dcbVals.flags = 0x0;
			dcbVals.flags |= 0x00000001; // fBinary set to true
			if (pvParity != ParityValues.NOPARITY)
			{
				dcbVals.flags |= 0x00000002;// check parity
			}
			dcbVals.flags |= 0x00000010; // fDtrControl DTR_CONTROL_ENABLE
			dcbVals.flags |= 0x00001000; // fRtsControl RTS_CONTROL_ENABLE

			dcbVals.Parity = (byte) pvParity ;

			// set defaults
			dcbVals.ByteSize = bySize;
			dcbVals.StopBits = (byte) sbvStopBits;


			// set new state
			SetCommState(hCommPortHandle, ref dcbVals);
		}

		private void SetTimeOut()
		{
			COMMTIMEOUTS ctoVals; 

			ctoVals = new COMMTIMEOUTS();

			GetCommTimeouts(hCommPortHandle, ref ctoVals);

			ctoVals.ReadIntervalTimeout= MAXDWORD;
			ctoVals.ReadTotalTimeoutConstant = 0;
			ctoVals.ReadTotalTimeoutMultiplier =  0;
			ctoVals.WriteTotalTimeoutMultiplier = 0;
			ctoVals.WriteTotalTimeoutConstant = 0;
			SetCommTimeouts(hCommPortHandle, ref ctoVals);
 
		}	

		/// <summary>
		/// Opened becomes false whether or not a handle was open, and the handle is let go.
		/// </summary>
		public void ClosePort()
		{
			if (hCommPortHandle != INVALID_HANDLE_VALUE )
			{
				CloseHandle(hCommPortHandle);
				hCommPortHandle = INVALID_HANDLE_VALUE;
			}
		
			bOpened = false;
		}

		/// <summary>
		/// Reads one byte per call until iNumBytes arrive, or until ReadTimeout seconds pass with
		/// no byte. Each byte received restarts that window. The result always has length
		/// iNumBytes, and unread slots stay zero. For example, asking for 4 bytes, receiving 2 and
		/// then 30 s of silence gives {b0, b1, 0, 0}. The caller cannot tell how many bytes
		/// arrived.
		/// </summary>
		public byte[] ReadBytes(int iNumBytes)
		{
			bool bReadDone=false;
			byte[] byBuffer = new byte[iNumBytes];
			byte byOneByte;
			int iBytesRead=0;
			int i=0;

			// Set the default time for reading to be 30 seconds. 
			// Blocking forever is not a good idea as it may end up 
			// waiting forever for some bytes.
			DateTime dtDeadline = DateTime.Now;
			dtDeadline = dtDeadline.AddSeconds(iReadTimeout);
			DateTime dtNow;

			if (hCommPortHandle != INVALID_HANDLE_VALUE)
			{
				do
				{
					dtNow = DateTime.Now;
					if (dtDeadline > dtNow)
					{
						// read one at a time
						iBytesRead = (-1);
						byOneByte = 0;
						OVERLAPPED ovlCommPort = new OVERLAPPED();
						ReadFile(hCommPortHandle, 
							ref byOneByte, 
							1 , 
							ref iBytesRead, 
							ref ovlCommPort);

						if (iBytesRead > 0)
						{
							byBuffer[i] = byOneByte;
							i++;

							// extend the timeout if you are still reading.
							dtDeadline = DateTime.Now;
							dtDeadline = dtDeadline.AddSeconds(iReadTimeout);

							// check for end of buffer
							if (i == iNumBytes)
							{
								bReadDone = true;
							}
						}
						else
						{
							// sleep to get more data in buffer
							Sleep(30);
						}
					}
					else
					{
						bReadDone = true;
					}
				} while (! bReadDone );
			}
			return byBuffer;
		}
 
		/// <summary>
		/// One WriteFile call. Nothing is reported to the caller; an invalid handle only writes a
		/// line to the console.
		/// </summary>
		public void WriteBytes(byte[] byWriteBytes)
        {
            int iBytesWritten = 0;
            OVERLAPPED ovlCommPort = new OVERLAPPED();

			if (hCommPortHandle != INVALID_HANDLE_VALUE)
            {
				WriteFile(hCommPortHandle,
					byWriteBytes,
					byWriteBytes.Length,
					ref iBytesWritten, 
					ref ovlCommPort);
			}
			else
			{
                System.Console.WriteLine("Invalid Handle");
			}
		}
	}	
}
