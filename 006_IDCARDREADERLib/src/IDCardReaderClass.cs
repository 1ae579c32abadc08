namespace IDCARDREADERLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("IDCARDREADERLib._DIDCardReaderEvents\x0\x0")]
[Guid("10946843-7507-44FE-ACE8-2B3483D179B7")]
[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
[ComImport]
public class IDCardReaderClass : _DIDCardReader, IDCardReader, _DIDCardReaderEvents_Event
{
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern bool PicCode();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(18)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string ReadCard();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(-552)]
    public virtual extern void AboutBox();
}
