/*
 * Declares TWAIN interop constants: capability codes, data-group bits, container kinds and an
 * event structure. Also declares public enums naming the image-edit operations and the results of
 * handling a TWAIN message.
 */
#define scaler
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace Twain.MyControls
{
    #region Private Imports

    internal enum TwCap : short
    {
        XferCount = 0x0001,
        ICompression = 0x0100,
        IPixelType = 0x0101,
        IUnits = 0x0102,
        IXferMech = 0x0103
    }

    /// <summary>
    /// Each value is a single bit, so data groups can be combined with OR.
    /// </summary>
    [Flags]
    internal enum TwDG : short
    {
        Control = 0x0001,
        Image = 0x0002,
        Audio = 0x0004
    }

    /// <summary>
    /// Pack = 2 aligns fields on 2-byte boundaries, so Message follows EventPtr without
    /// pointer-size padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct TwEvent
    {
        internal IntPtr EventPtr;
        internal short Message;
    }

    internal enum TwOn : short
    {
        Array = 0x0003,
        Enum = 0x0004,
        One = 0x0005,
        Range = 0x0006,
        DontCare = -1
    }
    #endregion




    #region Public enums



    public enum ImgDealType { Load, Clear, Paste1, Paste2, BlackWhite, Rotate, Change }
    #endregion

    #region Public Structure

    public enum TwainCommand
    {
        /// <summary>
        /// -1 is kept apart from Null (0), so the two results can be told apart.
        /// </summary>
        Not = -1,
        Null = 0,
        TransferReady = 1,
        CloseRequest = 2,
        CloseOk = 3,
        DeviceEvent = 4
    }

    #endregion
}
