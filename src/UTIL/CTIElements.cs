/*
 * Serial-line parity and stop-bit choices, valued from zero in declaration order.
 */
namespace BRATEZA.UTIL
{
		public enum ParityValues
		{
        NOPARITY = 0,
        ODDPARITY,
        EVENPARITY,
        MARKPARITY,
        SPACEPARITY
    }
		public enum StopBitValues
    {
				ONESTOPBIT = 0,
				ONE5STOPBITS,
				TWOSTOPBITS
    }
}
