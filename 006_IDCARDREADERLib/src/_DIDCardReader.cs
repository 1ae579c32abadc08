namespace IDCARDREADERLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
[Guid("59BE2E90-1BA5-4AF3-B67D-7697EE336317")]
[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface _DIDCardReader
{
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
