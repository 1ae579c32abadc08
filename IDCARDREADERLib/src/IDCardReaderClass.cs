/*
 * Exposes a COM ActiveX control to .NET as a class whose members forward to the native object
 * instead of running managed code. Each property and method is extern and tagged with a DispId, so
 * COM routes every call by that number, and strings cross the boundary as BSTRs. Creating an
 * instance asks COM for the class registered under the Guid below. The ComSourceInterfaces entry
 * links the control's outgoing event interface so managed handlers can subscribe to its events.
 */
namespace IDCARDREADERLib;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// ClassInterfaceType.None stops the runtime from generating a class interface, so callers reach
/// the control only through the interfaces it lists. The event interface string is a null-separated
/// list that ends with a double null.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces("IDCARDREADERLib._DIDCardReaderEvents\x0\x0")]
[Guid("10946843-7507-44FE-ACE8-2B3483D179B7")]
[TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
[ComImport]
public class IDCardReaderClass : _DIDCardReader, IDCardReader, _DIDCardReaderEvents_Event
{
    /// <summary>
    /// Each property keeps the same DispId as the matching member of _DIDCardReader. Setters
    /// marshal the managed string to a BSTR before the call, and getters convert the returned BSTR
    /// back to a string.
    /// </summary>
    [DispId(1)]
    public virtual extern string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(2)]
    public virtual extern string Sex { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(3)]
    public virtual extern string Nation { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(4)]
    public virtual extern string Born { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(5)]
    public virtual extern string Address { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(6)]
    public virtual extern string CardNo { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(7)]
    public virtual extern string IssuedAt { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(8)]
    public virtual extern string EffectedDate { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(9)]
    public virtual extern string ExpiredDate { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(10)]
    public virtual extern string Picture { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(11)]
    public virtual extern string Pic { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(12)]
    public virtual extern string SAMID { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(13)]
    public virtual extern bool init { get; set; }

    [DispId(14)]
    public virtual extern bool initport { get; set; }

    [DispId(15)]
    public virtual extern string mesage { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

    [DispId(16)]
    public virtual extern int PictureLen { get; set; }

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(17)]
    public virtual extern bool PicCode();

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(18)]
    [return: MarshalAs(UnmanagedType.BStr)]
    public virtual extern string ReadCard();

    /// <summary>
    /// -552 is the standard DISPID for AboutBox, which controls use to show their about dialog.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(-552)]
    public virtual extern void AboutBox();
}
