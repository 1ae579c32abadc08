namespace IDCARDREADERLib;

using System;
using System.Collections;

internal sealed partial class _DIDCardReaderEvents_EventProvider : _DIDCardReaderEvents_Event, IDisposable
{
    private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
    private ArrayList m_aEventSinkHelpers;
    private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

    private void Init()
    {
        System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
        // IID of the outgoing event interface; FindConnectionPoint looks it up among the points
        // the container advertises.
        Guid g = new Guid((int)0x6cd61215, (short)0x6b5a, (short)0x462a, 0xab, 0x1f, 0x2d, 0xa3, 0xf, 0x40, 0x41, 100);
        this.m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
        this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCP;
        this.m_aEventSinkHelpers = new ArrayList();
    }

    public _DIDCardReaderEvents_EventProvider(object container)
    {
        // The cast throws InvalidCastException when the object does not expose
        // IConnectionPointContainer.
        this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose()
    {
        this.Finalize();
        GC.SuppressFinalize(this);
    }
}
