using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BRATEZA.UTIL
{
#region Port Settings
	/// <summary>
	/// Bits-per-second rates, written directly into DCB.BaudRate.
	/// </summary>
	public enum BaudValues : int 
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
		CBR_57600 = 57600,
		CBR_115200 = 115200,
		CBR_128000 = 128000,
		CBR_256000 = 256000
	};

	/// <summary>
	/// Numbered as the Win32 DCB parity codes. SetDCBSettings treats any non-zero value as parity
	/// on.
	/// </summary>
	public enum ParityValues : int 
	{
		NOPARITY = 0, 
		ODDPARITY, 
		EVENPARITY
	};

	/// <summary>
	/// Numbered as the DCB StopBits codes: 0 is one, 1 is one and a half, 2 is two.
	/// </summary>
	public enum StopBitValues :int 
	{
		ONESTOPBIT = 0, 
		ONE5STOPBITS, 
		TWOSTOPBITS
	};
#endregion
	/// <summary>
	/// VALMEMEX ComPort Class:
	/// </summary>
	public class ComPort
	{
#region DLL Import Statements
		[DllImport("kernel32.dll") ]
		private static extern Int32 CreateFile(
			String lpFileName,					// file name
			UInt32 dwDesiredAccess,				// access mode
			Int32 dwShareMode,					// share mode
			Int32 lpSecurityAttributes,			// SD
			Int32 dwCreationDisposition,		// how to create
			Int32 dwFlagsAndAttributes,			// file attributes
			Int32 hTemplateFile					// handle to template file
			);

		[DllImport("kernel32.dll")]
		private static extern bool GetCommState(Int32 hFile, ref DCB lpDCB);

		[DllImport("kernel32.dll")]
		private static extern bool BuildCommDCB(String lpDef, ref DCB lpDCB);
		
		[DllImport("kernel32.dll")]
		private static extern bool SetCommState(Int32 hFile, ref DCB lpDCB);

		[DllImport("kernel32.dll")]
		private static extern bool GetCommTimeouts(Int32 hFile, ref COMMTIMEOUTS lpCommTimeouts);
		
		[DllImport("kernel32.dll")]
		private static extern bool SetCommTimeouts(Int32 hFile, ref COMMTIMEOUTS lpCommTimeouts);

		[DllImport("kernel32.dll")]
		private static extern bool ReadFile(
			Int32 hFile,						// handle to file
			ref byte lpBuffer,					// data buffer
			Int32 nNumberOfBytesToRead,			// number of bytes to read
			ref Int32 lpNumberOfBytesRead,		// number of bytes read
			ref OVERLAPPED lpOverlapped			// overlapped buffer
			);

		[DllImport("kernel32.dll")]
		private static extern bool WriteFile(
			Int32 hFile,						// handle to file
			byte[] lpBuffer,					// data buffer
			Int32 nNumberOfBytesToWrite,		// number of bytes to write
			ref Int32 lpNumberOfBytesWritten,	// number of bytes written
			ref OVERLAPPED lpOverlapped			// overlapped buffer
			);

		[DllImport("kernel32.dll")]
		private static extern bool CloseHandle(
			Int32 hObject						// handle to object
			);

		[DllImport("kernel32.dll")]
		private static extern bool EscapeCommFunction(Int32 hFile, Int32 dwFunc);

		[DllImport("kernel32.dll")]
		private static extern uint GetLastError();

		[DllImport("kernel32.dll")]
		private static extern void Sleep(int dwMilliseconds);

#endregion

#region Win32 Definations

		private const  UInt32 GENERIC_READ      = 0x80000000;
		private const  UInt32 GENERIC_WRITE     = 0x40000000;
		private const  Int32 OPEN_EXISTING      = 3;
		private const  Int32 INVALID_HANDLE_VALUE   = -1;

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

#endregion

#region Win32 Structures
		/// <summary>
		/// Passed by ref to Win32, so field order and sizes must match COMMTIMEOUTS.
		/// </summary>
		struct COMMTIMEOUTS 
		{
			public Int32 ReadIntervalTimeout ;
			public Int32 ReadTotalTimeoutMultiplier ;
			public Int32 ReadTotalTimeoutConstant ;
			public Int32 WriteTotalTimeoutMultiplier ;
			public Int32 WriteTotalTimeoutConstant ;
		};

		/// <summary>
		/// Passed by ref to Win32, so field order must match DCB. The packed bit fields all sit in
		/// flags.
		/// </summary>
		struct DCB 
		{
			public Int32 DCBlength;
			public Int32 BaudRate;
			public UInt32 flags;
			public UInt16 wReserved;
			public UInt16 XonLim;
			public UInt16 XoffLim;
			public byte ByteSize;
			public byte Parity;
			public byte StopBits;
			public char XonChar;
			public char XoffChar;
			public char ErrorChar;
			public char EofChar;
			public char EvtChar;
			public UInt16 wReserved1;
		};

		/// <summary>
		/// Always passed zeroed. The port is opened without the overlapped flag, so reads and
		/// writes are synchronous.
		/// </summary>
		struct OVERLAPPED 
		{
			public Int32 Internal;
			public Int32 InternalHigh;
			public Int32 Offset;
			public Int32 OffsetHigh;
			public Int32 hEvent;
		};
		
#endregion

		private String sPort ;					// port to use for the connection
		private BaudValues bvBaudRate ;				// baud rate
		private byte bySize;					// byte size
		private ParityValues pvParity;			// parity 
		private StopBitValues sbvStopBits;			// stop bits
		private Int32 iReadTimeout;							// interCharacter Timeout specify in seconds

		private Int32 hCommPortHandle ;						// port handle
		private bool bOpened;								// port opened?


        #region Properties

		/// <summary>
		/// Each setter except ReadTimeout pushes every setting to the port at once. Before OpenPort
		/// the handle is -1, so those Win32 calls fail and their results are ignored.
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

		public Int32 ReadTimeout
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

		public String Port
		{
			get
			{
				return sPort;
			}
			set
			{
				// Changing the name does not reopen the port. Settings are only reapplied to the
				// current handle.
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
        #endregion // Properties
        
        #region Constructors

		public ComPort()
		{
			// -1 means no port is open. Read, write and close all check for it.
			hCommPortHandle = INVALID_HANDLE_VALUE;
			sPort = "com1";
			bvBaudRate = BaudValues.CBR_2400;
			bySize = 8;
			pvParity = ParityValues.NOPARITY;
			sbvStopBits = StopBitValues.ONESTOPBIT;
			iReadTimeout = 30;	
		}

		public ComPort(string comPort)
		{
			hCommPortHandle = INVALID_HANDLE_VALUE;
			sPort = comPort;
			bvBaudRate = BaudValues.CBR_2400;
			bySize = 8;
			pvParity = ParityValues.NOPARITY;
			sbvStopBits = StopBitValues.ONESTOPBIT;
			iReadTimeout = 30;	
		}
        #endregion // Constructors
		
        #region Port Open, Close functions
		/// <summary>
		/// Opens an existing device only, with share mode 0 so no other handle can open it. On
		/// failure Opened is false. DTR and RTS are raised only after timeouts and line settings are
		/// applied. A handle still open is closed first.
		/// </summary>
		public void OpenPort()
		{
			// open the port
			ClosePort();
			hCommPortHandle = CreateFile(sPort, 
				GENERIC_READ | GENERIC_WRITE,
				0,
				0,
				OPEN_EXISTING,
				0,
				0);

			if(hCommPortHandle == INVALID_HANDLE_VALUE)
			{
				bOpened = false ;
				return ;
			}

			//Set the parameters of the port
			SetTimeOut();
			SetDCBSettings();
            
			//Set DTR bit to high
			EscapeCommFunction(hCommPortHandle, SETDTR);
			//Set RTS bit to high
			EscapeCommFunction(hCommPortHandle,SETRTS);
			bOpened = true;
		}

		private void SetDCBSettings()
		{
			DCB oCommPortDCB;

			oCommPortDCB = new DCB();

			GetCommState(hCommPortHandle, ref oCommPortDCB);

			oCommPortDCB.BaudRate = (int)bvBaudRate;  
			// Flags are rebuilt from zero, so every flow-control bit read back from the port is
			// cleared. fBinary (0x1) is set, plus fParity (0x2) for odd or even parity, and DTR and
			// RTS control are enabled so that the lines OpenPort raises stay up.
			oCommPortDCB.flags = 0;
            
			//Set Binary Mode true
			oCommPortDCB.flags += 0x1;

			//Enable Parity Checking.
			if(pvParity > 0)
				oCommPortDCB.flags += 0x2;

			//Enable DTR and RTS control
			oCommPortDCB.flags += 0x10;
			oCommPortDCB.flags += 0x1000;

			oCommPortDCB.Parity = (byte) pvParity;
			oCommPortDCB.ByteSize = bySize;
			oCommPortDCB.StopBits = (byte)sbvStopBits; 

			SetCommState(hCommPortHandle, ref oCommPortDCB);
		}

		private void SetTimeOut()
		{
			COMMTIMEOUTS oCommPortTimeOuts;

			oCommPortTimeOuts = new COMMTIMEOUTS();

			GetCommTimeouts(hCommPortHandle, ref oCommPortTimeOuts);

			oCommPortTimeOuts.ReadIntervalTimeout = MAXDWORD;
			oCommPortTimeOuts.ReadTotalTimeoutConstant = 0;  
			oCommPortTimeOuts.ReadTotalTimeoutMultiplier = 0 ;
			// Both write values at zero mean writes have no total timeout.
			oCommPortTimeOuts.WriteTotalTimeoutMultiplier = 0;
			oCommPortTimeOuts.WriteTotalTimeoutConstant = 0;
 
			SetCommTimeouts(hCommPortHandle, ref oCommPortTimeOuts);
		}

		public void ClosePort()
		{
			if(hCommPortHandle != INVALID_HANDLE_VALUE)
			{
				CloseHandle(hCommPortHandle);
				hCommPortHandle = INVALID_HANDLE_VALUE;
			}
			bOpened = false;
		}
        #endregion //Port Open, Close functions

        #region Data Read, Write functions
		/// <summary>
		/// Reads one byte at a time until iNumBytes arrive or ReadTimeout seconds pass with no new
		/// byte. Each byte restarts the deadline: with ReadTimeout 30 and bytes at 0 s and 20 s, it
		/// gives up at 50 s. The array is always iNumBytes long, and unfilled slots stay zero, so
		/// the caller cannot tell how many bytes arrived. With no open port the array comes back at
		/// once.
		/// </summary>
		public byte[] ReadBytes(int iNumBytes)
		{
			bool		 bFinished = false;
			byte[]		 byRecvd = new Byte[iNumBytes];
			byte		 byRecByte ;
			Int32		iBytesRead = 0 ;
			DateTime	deadlineTime = DateTime.Now;
			DateTime	presentTime;
			int			i = 0 ;

			deadlineTime = deadlineTime.AddSeconds(iReadTimeout);
			
			if (hCommPortHandle != INVALID_HANDLE_VALUE)
			{
				do
				{
					presentTime = DateTime.Now;
					if(deadlineTime > presentTime)
					{
						iBytesRead = -1;
						byRecByte = 0;
						OVERLAPPED oEventBuffer;
						oEventBuffer = new OVERLAPPED();

						ReadFile(hCommPortHandle, ref byRecByte, 1, ref iBytesRead, ref oEventBuffer);

						if(iBytesRead > 0)
						{
							byRecvd[i] = byRecByte;
							i++;
							deadlineTime = DateTime.Now;
							deadlineTime = deadlineTime.AddSeconds(iReadTimeout);

							if (i == iNumBytes)
							{
								bFinished = true;
							}
							
						}
						else
						{
							// Waits 30 ms between empty polls.
							Sleep(30);
						}
					}
					else
					{
						bFinished = true;
					}
                
				}
				while	(!bFinished);

			}
			return(byRecvd);
		}

		public void WriteBytes(byte[] byWriteBytes)
		{
			Int32 iBytesWritten = 0;
			bool bStatus;
			OVERLAPPED oEventBuffer = new OVERLAPPED();

			if(hCommPortHandle != INVALID_HANDLE_VALUE)
			{
				// Writes the whole array in one call. A failed or short write is not reported to
				// the caller.
				bStatus = WriteFile(hCommPortHandle, byWriteBytes, byWriteBytes.Length, ref iBytesWritten, ref oEventBuffer);

				if(bStatus == false)
				{
					return;
				}
			}
			else
			{
				System.Console.WriteLine("Invalid Handle");
			}
		}

    
		#endregion
	}
}
