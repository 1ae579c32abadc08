namespace IDCARDREADERLib;

using System.Runtime.InteropServices;

/// <summary>
/// Outgoing dispatch interface of the reader; the control declares no events on it.
/// </summary>
[Guid("6CD61215-6B5A-462A-AB1F-2DA30F404164")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
[ComImport]
public interface _DIDCardReaderEvents
{
}

/// <summary>
/// Managed event source matching _DIDCardReaderEvents, served by its event provider.
/// </summary>
[ComVisible(false)]
[ComEventInterface(typeof(_DIDCardReaderEvents), typeof(_DIDCardReaderEvents_EventProvider))]
[TypeLibType(TypeLibTypeFlags.FHidden)]
public interface _DIDCardReaderEvents_Event
{
}

/// <summary>
/// Coclass interface: "new IDCardReader()" creates an IDCardReaderClass.
/// </summary>
[Guid("59BE2E90-1BA5-4AF3-B67D-7697EE336317")]
[CoClass(typeof(IDCardReaderClass))]
[ComImport]
public interface IDCardReader : _DIDCardReader, _DIDCardReaderEvents_Event
{
}
