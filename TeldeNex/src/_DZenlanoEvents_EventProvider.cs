/*
 * Bridges COM connection-point events to .NET delegates for one event interface, with an add and a
 * remove method for each of nine event kinds. The constructor only stores the container; the first
 * add calls Init, which looks up the connection point and creates the helper list. Every add
 * creates its own sink helper, advises it on the shared connection point and keeps it in the
 * shared list together with its cookie. A remove finds the first helper holding an equal delegate
 * of its kind and unadvises it. When the last helper goes, the connection point is released and
 * both fields return to null, so a later add starts over through Init.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;

namespace TeldeNex
{
	// Helper class containing Connection Point implementation for event _DZenlanoEvents
	[ClassInterface(ClassInterfaceType.None)]
	internal sealed partial class _DZenlanoEvents_EventProvider: _DZenlanoEvents_Event, IDisposable   
	{
		/// <summary>
		/// Set once by the constructor and never cleared, so Init can run again after every full
		/// teardown.
		/// </summary>
		IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// One list holds the sink helpers of all event kinds together; it is null before the first
		/// add and again after the last helper is removed.
		/// </summary>
		ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null doubles as the "not connected" flag: the add methods test it to decide whether Init
		/// must run first.
		/// </summary>
		IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Callers must hold the lock on this instance, as every add method does, so two first adds
		/// cannot both run this setup.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
            // The interface id of the event set, passed by reference to FindConnectionPoint as its
            // API requires.
            Guid eventsInterfaceId = new Guid(0x05f898b1, 0xb56d, 0x409d,0x86,0x59,0x5d,0xb5,0x7b,0xbd,0x66,0xf4);
			m_ConnectionPointContainer.FindConnectionPoint(ref eventsInterfaceId, out connectionPoint);
			m_ConnectionPoint = connectionPoint;
			// A fresh list replaces whatever was there, which is only null at this point because
			// Init runs only while the connection point is null.
			m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Handlers are not de-duplicated: adding the same delegate twice advises two helpers with
		/// two cookies, and each needs its own remove.
		/// </summary>
		public void add_on_image_valid(_DZenlanoEvents_on_image_validEventHandler handler)
		{
			lock(this){
				// Lazily connects on the first subscription and again after a teardown by a
				// remove.
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				// Advise registers the helper as a sink and returns the cookie that Unadvise later
				// needs to detach exactly this helper.
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_image_validDelegate = handler;
				// The helper is stored only after Advise succeeds, so a failing Advise leaves no
				// entry without a cookie.
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Does nothing if nothing is subscribed or no helper holds an equal delegate of this kind.
		/// </summary>
		public void remove_on_image_valid(_DZenlanoEvents_on_image_validEventHandler handler)
		{
			lock(this){
				// Null here means nothing was ever added or the last helper was already removed,
				// so there is nothing to search.
				if (m_aEventSinkHelpers == null)
					return;
				// Count is captured before any removal and covers helpers of every event kind, not
				// only this one.
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					// Delegate Equals compares target and method, so a new delegate built from the
					// same method and object still matches. Helpers of other kinds have this field
					// null and are skipped.
					if ((tmpSinkHelper.m_on_image_validDelegate != null) && tmpSinkHelper.m_on_image_validDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						// Detaches this helper's sink from the connection point using the cookie
						// saved when it was added.
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						// A count of 1 taken before removal means the list is now empty. For
						// example, with one on_image_valid and one on_verify helper, count is 2
						// and the connection stays open.
						if (count <= 1)
						{
							// The COM reference is dropped only once no helper of any kind
							// remains.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Stops after the first match. The loop index would also be stale after
						// RemoveAt, since later items move down by one.
						break;
					}
				}
			}
		}
		/// <summary>
		/// Same lazy connect and per-handler advise as the other adds; the helper fills only its
		/// feature-extracted delegate field.
		/// </summary>
		public void add_on_feature_extracted(_DZenlanoEvents_on_feature_extractedEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_feature_extractedDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Matches only on the feature-extracted field, so an equal delegate added under another
		/// event kind is left alone.
		/// </summary>
		public void remove_on_feature_extracted(_DZenlanoEvents_on_feature_extractedEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_feature_extractedDelegate != null) && tmpSinkHelper.m_on_feature_extractedDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						// Teardown decision uses the total count of helpers of all kinds, as in
						// every remove.
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Each registration costs one Advise on the single connection point shared by all event
		/// kinds.
		/// </summary>
		public void add_on_register(_DZenlanoEvents_on_registerEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_registerDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Removes the first helper whose register delegate equals the handler.
		/// </summary>
		public void remove_on_register(_DZenlanoEvents_on_registerEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_registerDelegate != null) && tmpSinkHelper.m_on_registerDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Follows the add pattern; the helper's cookie is stored before it joins the list.
		/// </summary>
		public void add_on_register_tofile(_DZenlanoEvents_on_register_tofileEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_register_tofileDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// On the last helper overall, also releases the connection point and clears the list.
		/// </summary>
		public void remove_on_register_tofile(_DZenlanoEvents_on_register_tofileEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_register_tofileDelegate != null) && tmpSinkHelper.m_on_register_tofileDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a verify handler through its own sink helper.
		/// </summary>
		public void add_on_verify(_DZenlanoEvents_on_verifyEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_verifyDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Takes the same lock as the adds, so a removal cannot overlap a first-time Init.
		/// </summary>
		public void remove_on_verify(_DZenlanoEvents_on_verifyEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_verifyDelegate != null) && tmpSinkHelper.m_on_verifyDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// The verify-to-file handler gets a separate helper and cookie even if a verify handler is
		/// already attached.
		/// </summary>
		public void add_on_verify_tofile(_DZenlanoEvents_on_verify_tofileEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_verify_tofileDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Unadvises only the matching verify-to-file helper; helpers of other kinds keep their
		/// cookies.
		/// </summary>
		public void remove_on_verify_tofile(_DZenlanoEvents_on_verify_tofileEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_verify_tofileDelegate != null) && tmpSinkHelper.m_on_verify_tofileDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Adds a finger-in sink helper, connecting first if needed.
		/// </summary>
		public void add_on_finger_in(_DZenlanoEvents_on_finger_inEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_finger_inDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Only the first equal finger-in delegate is removed per call.
		/// </summary>
		public void remove_on_finger_in(_DZenlanoEvents_on_finger_inEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_finger_inDelegate != null) && tmpSinkHelper.m_on_finger_inDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Adds a finger-out sink helper on the shared connection point.
		/// </summary>
		public void add_on_finger_out(_DZenlanoEvents_on_finger_outEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_finger_outDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// When this removal empties the list, a later add will call Init again.
		/// </summary>
		public void remove_on_finger_out(_DZenlanoEvents_on_finger_outEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_finger_outDelegate != null) && tmpSinkHelper.m_on_finger_outDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Adds a device-status sink helper; as in each add, the lock covers Init, Advise and the
		/// list update together.
		/// </summary>
		public void add_on_dev_status(_DZenlanoEvents_on_dev_statusEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_dev_statusDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Removes the first matching device-status helper, or returns if the list is null.
		/// </summary>
		public void remove_on_dev_status(_DZenlanoEvents_on_dev_statusEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_dev_statusDelegate != null) && tmpSinkHelper.m_on_dev_statusDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Adds a firmware-upgrade sink helper.
		/// </summary>
		public void add_on_firmware_upgrade(_DZenlanoEvents_on_firmware_upgradeEventHandler handler)
		{
			lock(this){
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				_DZenlanoEvents_SinkHelper tmpSinkHelper = new _DZenlanoEvents_SinkHelper();
				int cookie;
				m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
				tmpSinkHelper.m_dwCookie = cookie;
				tmpSinkHelper.m_on_firmware_upgradeDelegate = handler;
				m_aEventSinkHelpers.Add(tmpSinkHelper);
			}
		}
		/// <summary>
		/// Removes the first matching firmware-upgrade helper and tears down the connection when it
		/// was the only helper left.
		/// </summary>
		public void remove_on_firmware_upgrade(_DZenlanoEvents_on_firmware_upgradeEventHandler handler)
		{
			lock(this){
				if (m_aEventSinkHelpers == null)
					return;
				int index, count = m_aEventSinkHelpers.Count;
				for(index = 0; index < count; index++)
				{
					_DZenlanoEvents_SinkHelper tmpSinkHelper = (_DZenlanoEvents_SinkHelper) m_aEventSinkHelpers[index];
					if ((tmpSinkHelper.m_on_firmware_upgradeDelegate != null) && tmpSinkHelper.m_on_firmware_upgradeDelegate.Equals(handler))
					{
						m_aEventSinkHelpers.RemoveAt(index);
						m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
						if (count <= 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Does no COM work here; the cast throws InvalidCastException if the object does not
		/// implement IConnectionPointContainer.
		/// </summary>
		public _DZenlanoEvents_EventProvider(Object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer) container;
		}

		/// <summary>
		/// Runs the class's Finalize method directly, then tells the garbage collector not to run
		/// finalization again for this instance.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
