/*
 * Wraps a COM object as an IConnectionPointContainer and, in Init, finds the connection point for
 * one fixed events interface and creates an empty sink-helper list. Both fields stay null until
 * Init runs.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
namespace JalvaRen
{
    internal sealed partial class _DXYDCapActiveXEvents_EventProvider : _DXYDCapActiveXEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;

        private ArrayList m_aEventSinkHelpers;

        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            byte[] guidBytes =
            {
                125, 149, 145, 79, 226, 214, 125, 65,
                180, 164, 75, 249, 89, 52, 62, 35
            };
            // Guid(byte[]) needs exactly 16 bytes, which this array has.
            Guid eventsInterfaceId = new Guid(guidBytes);
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        public _DXYDCapActiveXEvents_EventProvider(object connectionPointContainer)
        {
            // Throws InvalidCastException if the object lacks IConnectionPointContainer.
            m_ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
        }

        public void Dispose()
        {
            Finalize();
            // Called after cleanup so the runtime does not finalize this object again.
            GC.SuppressFinalize(this);
        }
    }
}
