/*
 * Declares constants and P/Invoke signatures for the Windows smart-card API in winscard.dll. It
 * holds no state, so callers run the usual sequence themselves: establish a context, list readers,
 * connect, transmit or control, disconnect, then release the context.
 */
using System;
using System.Runtime.InteropServices;

namespace DorsaVo.BaseCom
{
    /// <summary>
    /// 4428卡片底层接口
    /// </summary>
    public class SEL4428BaseCOM
    {
        public const int SCARD_S_SUCCESS = 0;
        public const int SCARD_SHARE_SHARED = 2;
        public const int SCARD_SHARE_DIRECT = 3;
        public const int SCARD_UNPOWER_CARD = 2;
        /// <summary>
        /// The protocol values are bit flags and can be OR-ed, so T0 | T1 gives 3 to accept either
        /// protocol.
        /// </summary>
        public const uint SCARD_PROTOCOL_T0 = 0x00000001;
        public const uint SCARD_PROTOCOL_T1 = 0x00000002;

        [DllImport("winscard.dll")]
        public static extern int SCardEstablishContext(uint dwScope, IntPtr pvReserved1, IntPtr pvReserved2, out IntPtr phContext);

        [DllImport("winscard.dll")]
        public static extern int SCardReleaseContext(IntPtr phContext);

        /// <summary>
        /// Reader names come back as ANSI strings in a byte buffer. pcchReaders carries the buffer
        /// size in and the length written out.
        /// </summary>
        [DllImport("WinScard.dll", EntryPoint = "SCardListReadersA", CharSet = CharSet.Ansi)]
        public static extern int SCardListReaders(IntPtr hContext, byte[] mszGroups, byte[] mszReaders, ref int pcchReaders);

        [DllImport("WinScard.dll")]
        public static extern int SCardConnect(IntPtr hContext, string cReaderName, uint dwShareMode, uint dwPrefProtocol, ref IntPtr phCard, ref IntPtr ActiveProtocol);

        /// <summary>
        /// pcbRecvLength carries the receive buffer size in and the number of bytes received out.
        /// </summary>
        [DllImport("WinScard.dll")]
        public static extern int SCardTransmit(IntPtr hCard, ref SCARD_IO_REQUEST pioSendPci, byte[] pbSendBuffer, int cbSendLength, IntPtr pioRecvPci, byte[] pbRecvBuffer, ref int pcbRecvLength);

        [DllImport("WinScard.dll")]
        public static extern int SCardDisconnect(IntPtr hCard, int Disposition);

        [DllImport("WinScard.dll")]
        public static extern int SCardControl(IntPtr hCard, int dwControlCode, byte[] pbSendBuffer, int cbSendLength, byte[] pbRecvBuffer, int pcbRecvLength, ref int lpBytesReturned);
    }
}
