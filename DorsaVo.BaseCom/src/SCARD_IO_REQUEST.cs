using System.Runtime.InteropServices;

namespace DorsaVo.BaseCom
{
    /// <summary>
    /// Smart Card I/O Request Structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCARD_IO_REQUEST
    {
        /// <summary>
        /// Protocol identifier, for example SCARD_PROTOCOL_T0.
        /// </summary>
        public uint dwProtocol;

        /// <summary>
        /// Protocol control information length.
        /// </summary>
        public uint cbPciLength;
    }

}
