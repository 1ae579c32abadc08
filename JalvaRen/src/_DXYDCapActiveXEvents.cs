namespace JalvaRen
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Outgoing dispatch interface of the capture control; it declares no events.
    /// </summary>
    [Guid("4F91957D-D6E2-417D-B4A4-4BF959343E23")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport()]
    public interface _DXYDCapActiveXEvents {
    }

    /// <summary>
    /// Managed event source matching _DXYDCapActiveXEvents, served by its event provider.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_DXYDCapActiveXEvents), typeof(_DXYDCapActiveXEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DXYDCapActiveXEvents_Event {
    }

    /// <summary>
    /// Coclass interface: "new SYRIZOCapActiveX()" creates a SYRIZOCapActiveXClass.
    /// </summary>
    [Guid("0A1D1AC8-C326-4456-B182-19991520F67D")]
    [CoClass(typeof(SYRIZOCapActiveXClass))]
    [ComImport()]
    public interface SYRIZOCapActiveX : _DXYDCapActiveX, _DXYDCapActiveXEvents_Event {
    }

    internal sealed partial class _DXYDCapActiveXEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still connected and releases the connection point.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                    return;
                foreach (_DXYDCapActiveXEvents_SinkHelper sink in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
