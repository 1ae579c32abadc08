/*
 * Receives COM event callbacks through the _DZenlanoEvents interface and forwards each one to the
 * delegate held in the matching public field. When that field is null, the call is dropped and
 * returns without doing anything. Code outside the class attaches handlers by assigning these
 * fields after construction, and it can attach or clear them in any order. The m_dwCookie field is
 * only set to 0 here and is never read by this class.
 */
namespace TeldeNex {
    using System.Runtime.InteropServices;
    

    /// <summary>
    /// FHidden hides the type when a type library is browsed, and ClassInterfaceType.None means COM
    /// clients see only the _DZenlanoEvents interface, not a generated class interface.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DZenlanoEvents_SinkHelper : _DZenlanoEvents {
        /// <summary>
        /// Each event method has its own delegate field, and each field stays null until something
        /// outside assigns it.
        /// </summary>
        public _DZenlanoEvents_on_image_validEventHandler m_on_image_validDelegate;
        public _DZenlanoEvents_on_feature_extractedEventHandler m_on_feature_extractedDelegate;
        public _DZenlanoEvents_on_registerEventHandler m_on_registerDelegate;
        public _DZenlanoEvents_on_register_tofileEventHandler m_on_register_tofileDelegate;
        public _DZenlanoEvents_on_verifyEventHandler m_on_verifyDelegate;
        public _DZenlanoEvents_on_verify_tofileEventHandler m_on_verify_tofileDelegate;
        public _DZenlanoEvents_on_finger_inEventHandler m_on_finger_inDelegate;
        public _DZenlanoEvents_on_finger_outEventHandler m_on_finger_outDelegate;
        public _DZenlanoEvents_on_dev_statusEventHandler m_on_dev_statusDelegate;
        public _DZenlanoEvents_on_firmware_upgradeEventHandler m_on_firmware_upgradeDelegate;

        /// <summary>
        /// Starts at 0 in the constructor, and none of the event methods here read or change it.
        /// </summary>
        public int m_dwCookie;

        public void on_image_valid(
                        [In] bool valid, 
                        [In, Out] ref object img, 
                        [In] int img_len)
        {
            // With no handler attached, img is left as it came in.
            if(m_on_image_validDelegate != null) 
            {
                // img is passed by reference, so a value the handler assigns to img is carried
                // back out through the [In, Out] parameter.
                m_on_image_validDelegate(valid, ref img, img_len);
                return;
            }
        }

        public void on_feature_extracted(
                        [In] short quality)
        {
            if(m_on_feature_extractedDelegate != null) 
            {
                // quality is handed to the handler as the raw short, with no range check.
                m_on_feature_extractedDelegate(quality);
                return;
            }
        }

        public void on_register(
                        [In] bool result, 
                        [In, Out] ref object ptemplate, 
                        [In] short tpl_len)
        {
            if(m_on_registerDelegate != null) 
            {
                // Same by-reference rule as image events: the handler may replace ptemplate before
                // control returns to the caller.
                m_on_registerDelegate(result, ref ptemplate, tpl_len);
                return;
            }
        }

        public void on_register_tofile(
                        [In] bool result)
        {
            if(m_on_register_tofileDelegate != null) 
            {
                m_on_register_tofileDelegate(result);
                return;
            }
        }

        public void on_verify(
                        [In] bool result, 
                        [In, Out] ref object ptemplate, 
                        [In] short ptl_len)
        {
            // Works like on_register: ptemplate goes to the handler by reference, and the length
            // is passed through unchanged.
            if(m_on_verifyDelegate != null) 
            {
                m_on_verifyDelegate(result, ref ptemplate, ptl_len);
                return;
            }
        }

        public void on_verify_tofile(
                        [In] bool result)
        {
            if(m_on_verify_tofileDelegate != null) 
            {
                m_on_verify_tofileDelegate(result);
                return;
            }
        }

        public void on_finger_in()
        {
            if(m_on_finger_inDelegate != null) 
            {
                // The finger-in and finger-out callbacks carry no data, so their handlers are
                // called with no arguments.
                m_on_finger_inDelegate();
                return;
            }
        }

        public void on_finger_out()
        {
            if(m_on_finger_outDelegate != null) 
            {
                m_on_finger_outDelegate();
                return;
            }
        }

        public void on_dev_status(
                        [In] short status)
        {
            if(m_on_dev_statusDelegate != null) 
            {
                // status is forwarded as a raw short, and its values are not interpreted here.
                m_on_dev_statusDelegate(status);
                return;
            }
        }

        public void on_firmware_upgrade(
                        [In] bool result)
        {
            if(m_on_firmware_upgradeDelegate != null) 
            {
                m_on_firmware_upgradeDelegate(result);
                return;
            }
        }

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink, and every
        /// field starts cleared so all events are ignored until handlers are assigned.
        /// </summary>
        internal _DZenlanoEvents_SinkHelper() 
        {
            m_dwCookie = 0;
            m_on_image_validDelegate = null;
            m_on_feature_extractedDelegate = null;
            m_on_registerDelegate = null;
            m_on_register_tofileDelegate = null;
            m_on_verifyDelegate = null;
            m_on_verify_tofileDelegate = null;
            m_on_finger_inDelegate = null;
            m_on_finger_outDelegate = null;
            m_on_dev_statusDelegate = null;
            m_on_firmware_upgradeDelegate = null;
        }
    }
}
