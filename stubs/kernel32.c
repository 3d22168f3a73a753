/*
 * A stand-in for the Windows serial API (kernel32.dll) that ComPort calls, for running under
 * Mono. It exports only the functions that ComPort calls and does their work over a POSIX
 * serial device with termios. The library's build compiles it to libkernel32.so beside
 * BRATEZA.UTIL.dll, whose BRATEZA.UTIL.dll.config maps kernel32.dll to it.
 */
#include <fcntl.h>
#include <poll.h>
#include <string.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>
#include <sys/ioctl.h>

/* These mirror ComPort's structures; DCB's chars marshal as one byte each. */
typedef struct
{
    int DCBlength;
    int BaudRate;
    unsigned int flags;
    unsigned short wReserved;
    unsigned short XonLim;
    unsigned short XoffLim;
    unsigned char ByteSize;
    unsigned char Parity;
    unsigned char StopBits;
    char XonChar;
    char XoffChar;
    char ErrorChar;
    char EofChar;
    char EvtChar;
    unsigned short wReserved1;
} DCB;

typedef struct
{
    int ReadIntervalTimeout;
    int ReadTotalTimeoutMultiplier;
    int ReadTotalTimeoutConstant;
    int WriteTotalTimeoutMultiplier;
    int WriteTotalTimeoutConstant;
} COMMTIMEOUTS;

typedef struct
{
    int Internal;
    int InternalHigh;
    int Offset;
    int OffsetHigh;
    int hEvent;
} OVERLAPPED;

#define FPARITY 0x00000002
#define ONESTOPBIT 0
#define TWOSTOPBITS 2
#define SETRTS 3
#define CLRRTS 4
#define SETDTR 5
#define CLRDTR 6
#define SETBREAK 8
#define CLRBREAK 9
#define MAX_HANDLES 1024

static const struct
{
    int iRate;
    speed_t oSpeed;
} s_aRates[] =
{
    { 110, B110 }, { 300, B300 }, { 600, B600 }, { 1200, B1200 }, { 2400, B2400 },
    { 4800, B4800 }, { 9600, B9600 }, { 19200, B19200 }, { 38400, B38400 },
    { 57600, B57600 }, { 115200, B115200 }
};
#define RATE_COUNT (sizeof(s_aRates) / sizeof(s_aRates[0]))

/* Indexed by ByteSize - 5 and by the Win32 parity codes NOPARITY to SPACEPARITY. */
static const tcflag_t s_aSizes[] = { CS5, CS6, CS7, CS8 };
static const tcflag_t s_aParities[] =
{
    0, PARENB | PARODD, PARENB, PARENB | CMSPAR | PARODD, PARENB | CMSPAR
};

/* Kept for the handle and given back; ReadFile waits by the read values. */
static COMMTIMEOUTS s_aTimeouts[MAX_HANDLES];

static int IsHandle(int hFile)
{
    return hFile >= 0 && hFile < MAX_HANDLES && fcntl(hFile, F_GETFD) != -1;
}

int CreateFile(const char *sFileName, unsigned int iDesiredAccess, int iShareMode,
    int iSecurityAttributes, int iCreationDisposition, int iFlagsAndAttributes, int hTemplateFile)
{
    return open(sFileName, O_RDWR | O_NOCTTY);
}

int GetCommState(int hFile, DCB *pDCB)
{
    struct termios oTermios;
    unsigned int i;

    if (tcgetattr(hFile, &oTermios) != 0)
    {
        return 0;
    }

    pDCB->BaudRate = 0;
    for (i = 0; i < RATE_COUNT; i++)
    {
        if (s_aRates[i].oSpeed == cfgetospeed(&oTermios))
        {
            pDCB->BaudRate = s_aRates[i].iRate;
        }
    }
    for (i = 0; i < 4; i++)
    {
        if ((oTermios.c_cflag & CSIZE) == s_aSizes[i])
        {
            pDCB->ByteSize = (unsigned char)(5 + i);
        }
    }
    pDCB->Parity = 0;
    for (i = 1; i < 5; i++)
    {
        if ((oTermios.c_cflag & (PARENB | PARODD | CMSPAR)) == s_aParities[i])
        {
            pDCB->Parity = (unsigned char)i;
        }
    }
    pDCB->StopBits = (oTermios.c_cflag & CSTOPB) ? TWOSTOPBITS : ONESTOPBIT;
    return 1;
}

int SetCommState(int hFile, DCB *pDCB)
{
    struct termios oTermios;
    unsigned int i = 0;

    while (i < RATE_COUNT && s_aRates[i].iRate != pDCB->BaudRate)
    {
        i++;
    }
    if (tcgetattr(hFile, &oTermios) != 0 || i == RATE_COUNT ||
        pDCB->ByteSize < 5 || pDCB->ByteSize > 8 || pDCB->Parity > 4 ||
        (pDCB->StopBits != ONESTOPBIT && pDCB->StopBits != TWOSTOPBITS))
    {
        return 0;
    }

    /* Raw binary mode: bytes pass unchanged, and a read returns what is waiting. */
    cfmakeraw(&oTermios);
    cfsetispeed(&oTermios, s_aRates[i].oSpeed);
    cfsetospeed(&oTermios, s_aRates[i].oSpeed);
    oTermios.c_cflag &= ~(CSIZE | PARENB | PARODD | CMSPAR | CSTOPB);
    oTermios.c_cflag |= CLOCAL | CREAD | s_aSizes[pDCB->ByteSize - 5] | s_aParities[pDCB->Parity];
    if (pDCB->StopBits == TWOSTOPBITS)
    {
        oTermios.c_cflag |= CSTOPB;
    }
    if (pDCB->flags & FPARITY)
    {
        oTermios.c_iflag |= INPCK;
    }
    oTermios.c_cc[VMIN] = 0;
    oTermios.c_cc[VTIME] = 0;
    return tcsetattr(hFile, TCSANOW, &oTermios) == 0;
}

int GetCommTimeouts(int hFile, COMMTIMEOUTS *pTimeouts)
{
    if (!IsHandle(hFile))
    {
        return 0;
    }
    *pTimeouts = s_aTimeouts[hFile];
    return 1;
}

int SetCommTimeouts(int hFile, COMMTIMEOUTS *pTimeouts)
{
    if (!IsHandle(hFile))
    {
        return 0;
    }
    s_aTimeouts[hFile] = *pTimeouts;
    return 1;
}

/*
 * Waits as Win32 does: a MAXDWORD interval with no total timeout returns at once; else the
 * total timeout, when set, bounds the wait for a byte, and without one the read waits until a
 * byte comes. Then it returns the bytes waiting, none when nothing has come.
 */
int ReadFile(int hFile, unsigned char *pBuffer, int iBytesToRead, int *pBytesRead,
    OVERLAPPED *pOverlapped)
{
    struct pollfd oPoll = { hFile, POLLIN, 0 };
    COMMTIMEOUTS *pTimeouts;
    int iWait;
    ssize_t iRead;

    *pBytesRead = 0;
    if (!IsHandle(hFile))
    {
        return 0;
    }
    pTimeouts = &s_aTimeouts[hFile];
    iWait = pTimeouts->ReadTotalTimeoutMultiplier * iBytesToRead +
        pTimeouts->ReadTotalTimeoutConstant;
    if (iWait == 0 && pTimeouts->ReadIntervalTimeout != -1)
    {
        iWait = -1;
    }
    if (poll(&oPoll, 1, iWait) < 0)
    {
        return 0;
    }
    if (!(oPoll.revents & POLLIN))
    {
        return 1;
    }
    iRead = read(hFile, pBuffer, iBytesToRead);
    if (iRead < 0)
    {
        return 0;
    }
    *pBytesRead = (int)iRead;
    return 1;
}

int WriteFile(int hFile, const unsigned char *pBuffer, int iBytesToWrite, int *pBytesWritten,
    OVERLAPPED *pOverlapped)
{
    ssize_t iWritten = write(hFile, pBuffer, iBytesToWrite);

    *pBytesWritten = iWritten < 0 ? 0 : (int)iWritten;
    return iWritten == iBytesToWrite;
}

int CloseHandle(int hObject)
{
    if (IsHandle(hObject))
    {
        memset(&s_aTimeouts[hObject], 0, sizeof(COMMTIMEOUTS));
    }
    return close(hObject) == 0;
}

int EscapeCommFunction(int hFile, int iFunction)
{
    int iLines = (iFunction == SETDTR || iFunction == CLRDTR) ? TIOCM_DTR : TIOCM_RTS;

    switch (iFunction)
    {
        case SETRTS:
        case SETDTR:
            return ioctl(hFile, TIOCMBIS, &iLines) == 0;
        case CLRRTS:
        case CLRDTR:
            return ioctl(hFile, TIOCMBIC, &iLines) == 0;
        case SETBREAK:
            return ioctl(hFile, TIOCSBRK) == 0;
        case CLRBREAK:
            return ioctl(hFile, TIOCCBRK) == 0;
        default:
            return 0;
    }
}

void Sleep(int iMilliseconds)
{
    struct timespec oTime = { iMilliseconds / 1000, (iMilliseconds % 1000) * 1000000L };

    nanosleep(&oTime, NULL);
}
