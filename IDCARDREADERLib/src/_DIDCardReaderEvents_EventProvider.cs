/*
 * Connects to one event interface's COM connection point: the constructor keeps the container,
 * Init looks the point up by interface id and starts an empty sink-helper list, and Dispose runs
 * finalization once.
 */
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
        System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint = null;
        Guid eventsInterfaceId = new Guid(0x6cd61215, 0x6b5a, 0x462a, 0xab, 0x1f, 0x2d, 0xa3, 0x0f, 0x40, 0x41, 0x64);
        this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
        this.m_ConnectionPoint = connectionPoint;
        this.m_aEventSinkHelpers = new ArrayList();
    }

    public _DIDCardReaderEvents_EventProvider(object container)
    {
        // The cast throws InvalidCastException for an object that is not a connection point
        // container.
        this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
    }

    public void Dispose()
    {
        this.Finalize();
        // This keeps the garbage collector from repeating the cleanup Finalize already ran.
        GC.SuppressFinalize(this);
    }
}
