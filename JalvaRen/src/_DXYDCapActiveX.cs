/*
 * Declares the dispatch interface through which managed code calls the capture control. Because it
 * is InterfaceIsIDispatch, every call goes through IDispatch by DispId. Member order here does not
 * matter, but each DispId and parameter type must match the control.
 */
namespace JalvaRen
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// This Guid identifies the interface to COM; casting a SYRIZOCapActiveXClass instance to this
    /// interface queries the object for this ID.
    /// </summary>
    [Guid("0A1D1AC8-C326-4456-B182-19991520F67D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport()]
    public interface _DXYDCapActiveX {
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        void AboutBox();
        
        /// <summary>
        /// Members with int results pass the control's result back to the caller; what those values
        /// mean is set by the control, not by this declaration.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int Initial();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int StartRunEx(int DevIndex, int ResWidth, int ResHeight, int RunMode);
        
        /// <summary>
        /// A bool parameter crosses the dispatch boundary as a VARIANT_BOOL.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        void OpenAutomaticExposure(bool bIsOpenAE);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int Destory();
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int CaptureImage([MarshalAs(UnmanagedType.BStr)] string FileName);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int SetImageColorMode(int index);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        void SetImageDPI(int ndpi);
        
        /// <summary>
        /// Both values are passed as 4-byte floats, one for each axis.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int SetCurrentDevDPI(float xdpi, float ydpi);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int AutoCrop(bool AdjustSkew);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int SetBrightness(int BriNum);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int EncodeBase64([MarshalAs(UnmanagedType.BStr)] string FileNameSrc, [MarshalAs(UnmanagedType.BStr)] string FileNameDst);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int SetImageFormat(int ImageFormatIndex);
        
        /// <summary>
        /// Each argument is one BSTR, so however many files JpegFileNames names, they travel in a
        /// single string.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int JpegToPdf([MarshalAs(UnmanagedType.BStr)] string JpegFileNames, [MarshalAs(UnmanagedType.BStr)] string PdfFileName);
        
        /// <summary>
        /// All thirteen arguments are sent by position in the declared order, so reordering them
        /// here would pass values to the wrong parameters of the control.
        /// </summary>
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        int AddWaterMark(int nPosition, [MarshalAs(UnmanagedType.BStr)] string WaterText, [MarshalAs(UnmanagedType.BStr)] string strFontName, 
                         int nAutoHeight, int nFontHeight, int nFontColor, int nEmptyFont, 
                         int nDegree45, int nItalic, int nUnderLine, int nStrikeOut, 
                         int nFontWeight, int nTrans);
    }
}
