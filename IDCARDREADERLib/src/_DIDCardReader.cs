/*
 * Declares the dispatch-only interface that the imported control class implements, with the same
 * properties and methods under the same DispIds. Because it is IDispatch-based, every call goes
 * through Invoke with the DispId instead of through a vtable slot. The order of members here
 * therefore does not affect binding, but a wrong or missing DispId breaks the call.
 */
namespace IDCARDREADERLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// FHidden keeps the interface out of type browsers, and FDispatchable marks it as callable through
/// IDispatch. The Guid is the interface ID that QueryInterface is asked for when the runtime casts
/// the COM object to this type.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
[Guid("59BE2E90-1BA5-4AF3-B67D-7697EE336317")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface _DIDCardReader
{
    [DispId(1)]
    string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(2)]
    string Sex { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(3)]
    string Nation { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(4)]
    string Born { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(5)]
    string Address { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(6)]
    string CardNo { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(7)]
    string IssuedAt { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(8)]
    string EffectedDate { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(9)]
    string ExpiredDate { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(10)]
    string Picture { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(11)]
    string Pic { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(12)]
    string SAMID { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    /// <summary>
    /// init and initport are plain bool properties with no MarshalAs, so the runtime's default
    /// marshalling for dispatch calls handles them.
    /// </summary>
    [DispId(13)]
    bool init { get; set; }

    [DispId(14)]
    bool initport { get; set; }

    [DispId(15)]
    string mesage { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(16)]
    int PictureLen { get; set; }

    /// <summary>
    /// These DispIds must match IDCardReaderClass, because calls through IDispatch are routed by
    /// these numbers rather than by name.
    /// </summary>
    [DispId(17)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    bool PicCode();

    [DispId(18)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string ReadCard();

    [DispId(-552)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    void AboutBox();
}
