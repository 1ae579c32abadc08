using System.Runtime.InteropServices;

namespace TeldeNex
{
	internal sealed partial class _DZenlanoEvents_EventProvider
	{
		/// <summary>
		/// Unadvises every sink still connected and releases the connection point, so the next
		/// add starts again with Init.
		/// </summary>
		public void Finalize()
		{
			lock(this){
				if (m_ConnectionPoint == null)
					return;
				foreach (_DZenlanoEvents_SinkHelper tmpSinkHelper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
		}
	}
}
