/*
 * Declares a creatable COM class that wraps an ActiveX capture control, plus a hidden helper type
 * for its event source. Every method on the class is extern with InternalCall, so the runtime
 * forwards each call to the COM object instead of running managed code. The DispId on each method
 * picks which member of the control is invoked. The class names _DXYDCapActiveXEvents as its
 * outgoing event interface, and the sink helper implements that interface.
 */
namespace JalvaRen
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// FHidden keeps the helper out of type-library browsing, and ClassInterfaceType.None means COM
    /// sees it only through the event interface it implements.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DXYDCapActiveXEvents_SinkHelper : _DXYDCapActiveXEvents {
        
        /// <summary>
        /// Connection cookie for this sink; it is public and mutable, and it stays at 0 until a
        /// value is stored.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Internal, so only code in this assembly can create sinks.
        /// </summary>
        internal _DXYDCapActiveXEvents_SinkHelper() {
            m_dwCookie = 0;
        }
    }

    /// <summary>
    /// With ComImport, constructing this class creates the registered COM object that has this
    /// class ID, so the Guid must match the control's registration or creation fails.
    /// </summary>
    [Guid("1A3CB92F-89C0-44B8-982F-9421A6171BB6")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("JalvaRen._DXYDCapActiveXEvents\0\0")]
    [ComImport()]
    public class SYRIZOCapActiveXClass : _DXYDCapActiveX, SYRIZOCapActiveX, _DXYDCapActiveXEvents_Event {
        
        /// <summary>
        /// -552 is the standard dispatch ID for an about box.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern void AboutBox();
        
        /// <summary>
        /// Each DispId here must equal the one on the same member of _DXYDCapActiveX, because calls
        /// are dispatched by that number; a mismatch would invoke a different member of the
        /// control.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int Initial();
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int StartRunEx(int DevIndex, int ResWidth, int ResHeight, 
                                             int RunMode);
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern void OpenAutomaticExposure(bool bIsOpenAE);
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int Destory();
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int CaptureImage([MarshalAs(UnmanagedType.BStr)] string FileName);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int SetImageColorMode(int index);
        
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern void SetImageDPI(int ndpi);
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int SetCurrentDevDPI(float xdpi, float ydpi);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int AutoCrop(bool AdjustSkew);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int SetBrightness(int BriNum);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int EncodeBase64([MarshalAs(UnmanagedType.BStr)] string FileNameSrc, 
                                               [MarshalAs(UnmanagedType.BStr)] string FileNameDst);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int SetImageFormat(int ImageFormatIndex);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int JpegToPdf([MarshalAs(UnmanagedType.BStr)] string JpegFileNames, 
                                            [MarshalAs(UnmanagedType.BStr)] string PdfFileName);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [PreserveSig()]
        public virtual extern int AddWaterMark(int nPosition, [MarshalAs(UnmanagedType.BStr)] string WaterText, 
                                               [MarshalAs(UnmanagedType.BStr)] string strFontName, 
                                               int nAutoHeight, int nFontHeight, int nFontColor, 
                                               int nEmptyFont, int nDegree45, int nItalic, 
                                               int nUnderLine, int nStrikeOut, int nFontWeight, 
                                               int nTrans);
    }
}
