namespace TeldeNex
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed event source of the control: ComEventInterface names the sink interface and the
    /// provider that opens the connection point when a handler is added.
    /// </summary>
    [ComVisible(false), ComEventInterface(typeof(_DZenlanoEvents), typeof(_DZenlanoEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DZenlanoEvents_Event
    {
    }
}
