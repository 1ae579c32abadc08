/*
 * Under a lock on the provider, tears down the event connection: each sink helper's cookie is
 * unadvised, then the connection point is released and both fields are cleared.
 */
namespace IDCARDREADERLib;

using System.Runtime.InteropServices;

internal sealed partial class _DIDCardReaderEvents_EventProvider
{
    /// <summary>
    /// Unadvises every sink still connected and releases the connection point.
    /// </summary>
    public void Finalize()
    {
        lock (this)
        {
            // A null connection point means teardown has already happened or no connection was
            // made, so repeated calls return here.
            if (this.m_ConnectionPoint == null)
                return;
            foreach (_DIDCardReaderEvents_SinkHelper sink in this.m_aEventSinkHelpers)
                this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
            Marshal.ReleaseComObject(this.m_ConnectionPoint);
            this.m_ConnectionPoint = null;
            this.m_aEventSinkHelpers = null;
        }
    }
}
