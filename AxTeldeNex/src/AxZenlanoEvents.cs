#pragma warning disable 1591

namespace AxTeldeNex
{
    /// <summary>
    /// Event arguments and handler delegates of AxZenlano: each class carries the parameters of
    /// one _DZenlanoEvents method, under the names the control's type library gives them.
    /// </summary>
    public class _DZenlanoEvents_on_image_validEvent
    {
        /// <summary>
        /// The fields are public and writable because on_image_valid reads img back from this
        /// object after the handlers have run.
        /// </summary>
        public bool valid;
        /// <summary>
        /// Whatever a handler leaves here is copied into the control's by-reference img argument.
        /// </summary>
        public object img;
        public int img_len;

        public _DZenlanoEvents_on_image_validEvent(bool valid, object img, int img_len)
        {
            this.valid = valid;
            this.img = img;
            this.img_len = img_len;
        }
    }

    /// <summary>
    /// The sender is always the AxZenlano instance, since the multicaster passes its parent.
    /// </summary>
    public delegate void _DZenlanoEvents_on_image_validEventHandler(object sender, _DZenlanoEvents_on_image_validEvent e);

    public class _DZenlanoEvents_on_feature_extractedEvent
    {
        public short quality;

        public _DZenlanoEvents_on_feature_extractedEvent(short quality)
        {
            this.quality = quality;
        }
    }

    public delegate void _DZenlanoEvents_on_feature_extractedEventHandler(object sender, _DZenlanoEvents_on_feature_extractedEvent e);

    public class _DZenlanoEvents_on_registerEvent
    {
        public bool result;
        /// <summary>
        /// A handler may replace this value; on_register writes it back into the control's
        /// by-reference argument.
        /// </summary>
        public object ptemplate;
        public short tpl_len;

        public _DZenlanoEvents_on_registerEvent(bool result, object ptemplate, short tpl_len)
        {
            this.result = result;
            this.ptemplate = ptemplate;
            this.tpl_len = tpl_len;
        }
    }

    public delegate void _DZenlanoEvents_on_registerEventHandler(object sender, _DZenlanoEvents_on_registerEvent e);

    public class _DZenlanoEvents_on_register_tofileEvent
    {
        public bool result;

        public _DZenlanoEvents_on_register_tofileEvent(bool result)
        {
            this.result = result;
        }
    }

    public delegate void _DZenlanoEvents_on_register_tofileEventHandler(object sender, _DZenlanoEvents_on_register_tofileEvent e);

    /// <summary>
    /// Same shape as the register arguments; its length field is named ptl_len and not tpl_len.
    /// </summary>
    public class _DZenlanoEvents_on_verifyEvent
    {
        public bool result;
        /// <summary>
        /// on_verify copies this field back to the control after the handlers return.
        /// </summary>
        public object ptemplate;
        public short ptl_len;

        public _DZenlanoEvents_on_verifyEvent(bool result, object ptemplate, short ptl_len)
        {
            this.result = result;
            this.ptemplate = ptemplate;
            this.ptl_len = ptl_len;
        }
    }

    public delegate void _DZenlanoEvents_on_verifyEventHandler(object sender, _DZenlanoEvents_on_verifyEvent e);

    public class _DZenlanoEvents_on_verify_tofileEvent
    {
        public bool result;

        public _DZenlanoEvents_on_verify_tofileEvent(bool result)
        {
            this.result = result;
        }
    }

    public delegate void _DZenlanoEvents_on_verify_tofileEventHandler(object sender, _DZenlanoEvents_on_verify_tofileEvent e);

    public class _DZenlanoEvents_on_dev_statusEvent
    {
        public short status;

        public _DZenlanoEvents_on_dev_statusEvent(short status)
        {
            this.status = status;
        }
    }

    public delegate void _DZenlanoEvents_on_dev_statusEventHandler(object sender, _DZenlanoEvents_on_dev_statusEvent e);

    public class _DZenlanoEvents_on_firmware_upgradeEvent
    {
        public bool result;

        public _DZenlanoEvents_on_firmware_upgradeEvent(bool result)
        {
            this.result = result;
        }
    }

    public delegate void _DZenlanoEvents_on_firmware_upgradeEventHandler(object sender, _DZenlanoEvents_on_firmware_upgradeEvent e);

    /// <summary>
    /// The sink that AxZenlano hands to the control's connection point: each event becomes an
    /// argument object passed to the wrapper's RaiseOn method; values a handler puts back into a
    /// by-reference argument go back to the control.
    /// </summary>
    public class AxZenlanoEventMulticaster : TeldeNex._DZenlanoEvents
    {
        /// <summary>
        /// Set once by the constructor; every event method raises on it, so it must not be null
        /// when the control fires.
        /// </summary>
        private AxZenlano parent;

        public AxZenlanoEventMulticaster(AxZenlano parent)
        {
            this.parent = parent;
        }

        /// <summary>
        /// The argument object is built first so that handlers share one instance. Its img field is
        /// then copied back, so one handler's change is seen by later handlers and by the control.
        /// </summary>
        public virtual void on_image_valid(bool valid, ref object img, int img_len)
        {
            _DZenlanoEvents_on_image_validEvent onimage_validEvent = new _DZenlanoEvents_on_image_validEvent(valid, img, img_len);
            this.parent.RaiseOnon_image_valid(this.parent, onimage_validEvent);
            img = onimage_validEvent.img;
        }

        public virtual void on_feature_extracted(short quality)
        {
            // Events with no by-reference parameter pass a new argument object and never read it
            // back.
            this.parent.RaiseOnon_feature_extracted(this.parent, new _DZenlanoEvents_on_feature_extractedEvent(quality));
        }

        /// <summary>
        /// ptemplate round-trips the same way img does in on_image_valid.
        /// </summary>
        public virtual void on_register(bool result, ref object ptemplate, short tpl_len)
        {
            _DZenlanoEvents_on_registerEvent onregisterEvent = new _DZenlanoEvents_on_registerEvent(result, ptemplate, tpl_len);
            this.parent.RaiseOnon_register(this.parent, onregisterEvent);
            ptemplate = onregisterEvent.ptemplate;
        }

        public virtual void on_register_tofile(bool result)
        {
            this.parent.RaiseOnon_register_tofile(this.parent, new _DZenlanoEvents_on_register_tofileEvent(result));
        }

        /// <summary>
        /// Mirrors on_register: after RaiseOnon_verify, a replaced ptemplate flows back to the
        /// control.
        /// </summary>
        public virtual void on_verify(bool result, ref object ptemplate, short ptl_len)
        {
            _DZenlanoEvents_on_verifyEvent onverifyEvent = new _DZenlanoEvents_on_verifyEvent(result, ptemplate, ptl_len);
            this.parent.RaiseOnon_verify(this.parent, onverifyEvent);
            ptemplate = onverifyEvent.ptemplate;
        }

        public virtual void on_verify_tofile(bool result)
        {
            this.parent.RaiseOnon_verify_tofile(this.parent, new _DZenlanoEvents_on_verify_tofileEvent(result));
        }

        /// <summary>
        /// These two events carry no parameters, so the shared EventArgs.Empty is passed rather
        /// than a new object.
        /// </summary>
        public virtual void on_finger_in()
        {
            this.parent.RaiseOnon_finger_in(this.parent, System.EventArgs.Empty);
        }

        public virtual void on_finger_out()
        {
            this.parent.RaiseOnon_finger_out(this.parent, System.EventArgs.Empty);
        }

        public virtual void on_dev_status(short status)
        {
            this.parent.RaiseOnon_dev_status(this.parent, new _DZenlanoEvents_on_dev_statusEvent(status));
        }

        public virtual void on_firmware_upgrade(bool result)
        {
            this.parent.RaiseOnon_firmware_upgrade(this.parent, new _DZenlanoEvents_on_firmware_upgradeEvent(result));
        }
    }
}

#pragma warning restore 1591
