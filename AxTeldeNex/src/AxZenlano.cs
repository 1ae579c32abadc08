#pragma warning disable 1591

namespace AxTeldeNex
{
    using System;
    using System.Runtime.InteropServices;
    using Microsoft.Win32;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using TeldeNex;

    /// <summary>
    /// Hosts the reader's ActiveX control on a Windows form. Properties and methods forward to the
    /// control's dispatch interface, and its events come back through AxZenlanoEventMulticaster and the
    /// RaiseOn methods.
    /// </summary>
    [DesignTimeVisible(true)]
    [ClsidAttribute("{4f109150-5724-42da-bd10-2a919a823d7b}")]
    public class AxZenlano : AxHost
    {
        /// <summary>
        /// Null until AttachInterfaces casts the object from GetOcx, and still null if that cast
        /// throws. Every member tests it first, so a call made before the control exists, or after
        /// a failed cast, throws instead of dereferencing null.
        /// </summary>
        private _DZenlano ocx = null;
        /// <summary>
        /// Created in CreateSink with a reference back to this wrapper, so it can call the internal
        /// RaiseOn methods when the control fires an event.
        /// </summary>
        private AxZenlanoEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Holds the connection made in CreateSink until DetachSink disconnects it. It is left
        /// unassigned if CreateSink fails, and DetachSink's catch then absorbs the resulting null
        /// dereference.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Backing delegates for the public events. Each add accessor combines a handler into its
        /// field, and each RaiseOn method invokes that field. A field is null while no handler is
        /// attached, which is why every RaiseOn method checks it before invoking.
        /// </summary>
        private _DZenlanoEvents_on_image_validEventHandler on_image_validHandlers;
        private _DZenlanoEvents_on_feature_extractedEventHandler on_feature_extractedHandlers;
        private _DZenlanoEvents_on_registerEventHandler on_registerHandlers;
        private _DZenlanoEvents_on_register_tofileEventHandler on_register_tofileHandlers;
        private _DZenlanoEvents_on_verifyEventHandler on_verifyHandlers;
        private _DZenlanoEvents_on_verify_tofileEventHandler on_verify_tofileHandlers;
        /// <summary>
        /// The finger-in and finger-out events carry no data of their own, so they use plain
        /// EventHandler with EventArgs rather than an event-specific delegate.
        /// </summary>
        private System.EventHandler on_finger_inHandlers;
        private System.EventHandler on_finger_outHandlers;
        private _DZenlanoEvents_on_dev_statusEventHandler on_dev_statusHandlers;
        private _DZenlanoEvents_on_firmware_upgradeEventHandler on_firmware_upgradeHandlers;

        /// <summary>
        /// The string passed to the base constructor is the same class ID as the ClsidAttribute on
        /// the class. AxHost uses it to create the underlying COM object.
        /// </summary>
        public AxZenlano()
            : base("4f109150-5724-42da-bd10-2a919a823d7b")
        {
            // Registers AboutBox as the delegate AxHost calls for the control's about-box command.
            // The call lands in the wrapper's AboutBox, which forwards to the control and throws
            // if ocx is still null.
            SetAboutBoxDelegate(new AxHost.AboutBoxDelegate(AboutBox));
        }

        /// <summary>
        /// Hidden keeps the designer from writing this value into form initialization code, so it
        /// is only read from and written to the live control at run time. Every property in this
        /// class carries the same attribute, and DispId records the member's dispatch ID.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
        public virtual bool dev_status
        {
            get
            {
                // Every getter and setter begins with this guard. The exception names the member
                // and says whether a get or a set was attempted, which tells the caller which
                // access ran before the control was attached.
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_status", ActiveXInvokeKind.PropertyGet);
                // Reads straight from the control, and the wrapper keeps no copy, so each read
                // reflects the control's current value.
                return ocx.dev_status;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_status", ActiveXInvokeKind.PropertySet);
                // The value goes to the control without any range or validity check here, so any
                // rejection happens inside the control.
                ocx.dev_status = value;
            }
        }

        /// <summary>
        /// Like every numeric property in this class except the two bools, this is a 16-bit short,
        /// matching the type declared on _DZenlano.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual short register_capture_count
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("register_capture_count", ActiveXInvokeKind.PropertyGet);
                return ocx.register_capture_count;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("register_capture_count", ActiveXInvokeKind.PropertySet);
                ocx.register_capture_count = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual short register_capture_index
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("register_capture_index", ActiveXInvokeKind.PropertyGet);
                return ocx.register_capture_index;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("register_capture_index", ActiveXInvokeKind.PropertySet);
                ocx.register_capture_index = value;
            }
        }

        /// <summary>
        /// Both image dimensions are shorts, so neither side of this call can represent a value
        /// above 32767.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(5)]
        public virtual short img_height
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("img_height", ActiveXInvokeKind.PropertyGet);
                return ocx.img_height;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("img_height", ActiveXInvokeKind.PropertySet);
                ocx.img_height = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(6)]
        public virtual short img_width
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("img_width", ActiveXInvokeKind.PropertyGet);
                return ocx.img_width;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("img_width", ActiveXInvokeKind.PropertySet);
                ocx.img_width = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(7)]
        public virtual short dev_count
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_count", ActiveXInvokeKind.PropertyGet);
                return ocx.dev_count;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_count", ActiveXInvokeKind.PropertySet);
                ocx.dev_count = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(8)]
        public virtual short dev_index
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_index", ActiveXInvokeKind.PropertyGet);
                return ocx.dev_index;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_index", ActiveXInvokeKind.PropertySet);
                ocx.dev_index = value;
            }
        }

        /// <summary>
        /// String properties hand the .NET string to the control as given. The wrapper does not
        /// swap a null for an empty string, or the reverse.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(9)]
        public virtual string dev_sn
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_sn", ActiveXInvokeKind.PropertyGet);
                return ocx.dev_sn;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_sn", ActiveXInvokeKind.PropertySet);
                ocx.dev_sn = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(10)]
        public virtual string dev_version
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_version", ActiveXInvokeKind.PropertyGet);
                return ocx.dev_version;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_version", ActiveXInvokeKind.PropertySet);
                ocx.dev_version = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(11)]
        public virtual string engine_version
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("engine_version", ActiveXInvokeKind.PropertyGet);
                return ocx.engine_version;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("engine_version", ActiveXInvokeKind.PropertySet);
                ocx.engine_version = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(12)]
        public virtual short work_mode
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("work_mode", ActiveXInvokeKind.PropertyGet);
                return ocx.work_mode;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("work_mode", ActiveXInvokeKind.PropertySet);
                ocx.work_mode = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual short max_template_len
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("max_template_len", ActiveXInvokeKind.PropertyGet);
                return ocx.max_template_len;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("max_template_len", ActiveXInvokeKind.PropertySet);
                ocx.max_template_len = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(14)]
        public virtual short ver_level
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("ver_level", ActiveXInvokeKind.PropertyGet);
                return ocx.ver_level;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("ver_level", ActiveXInvokeKind.PropertySet);
                ocx.ver_level = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(15)]
        public virtual short iden_level
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("iden_level", ActiveXInvokeKind.PropertyGet);
                return ocx.iden_level;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("iden_level", ActiveXInvokeKind.PropertySet);
                ocx.iden_level = value;
            }
        }

        /// <summary>
        /// The path is stored on the control as given. The wrapper neither checks it nor touches
        /// the file system.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual string reg_filename
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("reg_filename", ActiveXInvokeKind.PropertyGet);
                return ocx.reg_filename;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("reg_filename", ActiveXInvokeKind.PropertySet);
                ocx.reg_filename = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(17)]
        public virtual string ver_filename
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("ver_filename", ActiveXInvokeKind.PropertyGet);
                return ocx.ver_filename;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("ver_filename", ActiveXInvokeKind.PropertySet);
                ocx.ver_filename = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(48)]
        public virtual short engine_status
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("engine_status", ActiveXInvokeKind.PropertyGet);
                return ocx.engine_status;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("engine_status", ActiveXInvokeKind.PropertySet);
                ocx.engine_status = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(52)]
        public virtual string dev_versionExt
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_versionExt", ActiveXInvokeKind.PropertyGet);
                return ocx.dev_versionExt;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("dev_versionExt", ActiveXInvokeKind.PropertySet);
                ocx.dev_versionExt = value;
            }
        }

        /// <summary>
        /// One of two bool properties, along with dev_status; every other property is a short or a
        /// string.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(55)]
        public virtual bool op_in_from_file
        {
            get
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("op_in_from_file", ActiveXInvokeKind.PropertyGet);
                return ocx.op_in_from_file;
            }
            set
            {
                if (ocx == null)
                    throw new AxHost.InvalidActiveXStateException("op_in_from_file", ActiveXInvokeKind.PropertySet);
                ocx.op_in_from_file = value;
            }
        }


        /// <summary>
        /// The custom accessors keep handlers in on_image_validHandlers. Adding the same handler
        /// twice makes it run twice per event, and one remove takes out only one of those copies.
        /// Every event below follows this pattern.
        /// </summary>
        public event _DZenlanoEvents_on_image_validEventHandler on_image_valid
        {
            add
            {
                on_image_validHandlers += value;
            }
            remove
            {
                on_image_validHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_feature_extractedEventHandler on_feature_extracted
        {
            add
            {
                on_feature_extractedHandlers += value;
            }
            remove
            {
                on_feature_extractedHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_registerEventHandler on_register
        {
            add
            {
                on_registerHandlers += value;
            }
            remove
            {
                on_registerHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_register_tofileEventHandler on_register_tofile
        {
            add
            {
                on_register_tofileHandlers += value;
            }
            remove
            {
                on_register_tofileHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_verifyEventHandler on_verify
        {
            add
            {
                on_verifyHandlers += value;
            }
            remove
            {
                on_verifyHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_verify_tofileEventHandler on_verify_tofile
        {
            add
            {
                on_verify_tofileHandlers += value;
            }
            remove
            {
                on_verify_tofileHandlers -= value;
            }
        }

        /// <summary>
        /// Handlers receive whatever sender and EventArgs the multicaster passes to
        /// RaiseOnon_finger_in. No finger data comes with this event.
        /// </summary>
        public event System.EventHandler on_finger_in
        {
            add
            {
                on_finger_inHandlers += value;
            }
            remove
            {
                on_finger_inHandlers -= value;
            }
        }

        public event System.EventHandler on_finger_out
        {
            add
            {
                on_finger_outHandlers += value;
            }
            remove
            {
                on_finger_outHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_dev_statusEventHandler on_dev_status
        {
            add
            {
                on_dev_statusHandlers += value;
            }
            remove
            {
                on_dev_statusHandlers -= value;
            }
        }

        public event _DZenlanoEvents_on_firmware_upgradeEventHandler on_firmware_upgrade
        {
            add
            {
                on_firmware_upgradeHandlers += value;
            }
            remove
            {
                on_firmware_upgradeHandlers -= value;
            }
        }

        /// <summary>
        /// fhandle is passed through as a plain object, just as fv_creat_cacheDB returns a plain
        /// object, and the wrapper neither checks nor converts it. tpl_len is a short, so a length
        /// above 32767 cannot be passed.
        /// </summary>
        public virtual short fv_add_template_to_cacheDB(object fhandle, int fv_id, object tpl, short tpl_len)
        {
            // Methods report MethodInvoke in this exception, where properties report PropertyGet
            // or PropertySet. Otherwise the guard is the same as in the properties.
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_add_template_to_cacheDB", ActiveXInvokeKind.MethodInvoke);
            // The short result is the control's own return value. The wrapper does not interpret
            // it or turn any code into an exception, so callers must check it themselves.
            return ocx.fv_add_template_to_cacheDB(fhandle, fv_id, tpl, tpl_len);
        }

        public virtual short fv_set_identify_para(short mod, object fhandle)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_set_identify_para", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_set_identify_para(mod, fhandle);
        }

        /// <summary>
        /// Returns the control's object unchanged. fv_destory_bmp takes an object argument, and
        /// nothing in this class tracks or hands back what fv_load_bmp returned.
        /// </summary>
        public virtual object fv_load_bmp(string filename)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_load_bmp", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_load_bmp(filename);
        }

        public virtual short fv_destory_bmp(object bhandle)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_destory_bmp", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_destory_bmp(bhandle);
        }

        public virtual short fv_verify_tpl_file(object tpl, string filename)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_verify_tpl_file", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_verify_tpl_file(tpl, filename);
        }

        public virtual short fv_verify_file_file(string templatefile, string tplfile_registered)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_verify_file_file", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_verify_file_file(templatefile, tplfile_registered);
        }

        public virtual short fv_verify_file_tpl(string templatefile, object tpl)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_verify_file_tpl", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_verify_file_tpl(templatefile, tpl);
        }

        /// <summary>
        /// Returns an int rather than a short, as fv_identify_template does, and passes the value
        /// through unchanged.
        /// </summary>
        public virtual int fv_identify_file(string templatefile, object tpl_list)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_identify_file", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_identify_file(templatefile, tpl_list);
        }

        /// <summary>
        /// Forwards myPara to the control and returns its int result, with the same null guard as
        /// every other method.
        /// </summary>
        public virtual int MyTest2(object myPara)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("MyTest2", ActiveXInvokeKind.MethodInvoke);
            return ocx.MyTest2(myPara);
        }

        /// <summary>
        /// Both arguments are by reference, so the control can replace the caller's tpl and len
        /// objects. Unlike fv_get_template, len here is an object, so the caller must convert what
        /// comes back.
        /// </summary>
        public virtual short fv_get_templateExt(ref object tpl, ref object len)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_get_templateExt", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_get_templateExt(ref tpl, ref len);
        }

        /// <summary>
        /// Only forwards the file name. Any progress the caller wants comes from
        /// fv_upgrade_progress or the on_firmware_upgrade event, and nothing here links the three.
        /// </summary>
        public virtual short fv_firmware_upgrade(string filename)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_firmware_upgrade", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_firmware_upgrade(filename);
        }

        public virtual short fv_upgrade_progress()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_upgrade_progress", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_upgrade_progress();
        }

        /// <summary>
        /// tpl and len are passed by reference, so after the call the caller reads the control's
        /// results from its own variables. The short return is a separate value.
        /// </summary>
        public virtual short fv_get_template_from_file(string filename, ref object tpl, ref short len)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_get_template_from_file", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_get_template_from_file(filename, ref tpl, ref len);
        }

        /// <summary>
        /// Also reached through the delegate registered in the constructor, so the about-box
        /// command throws the same exception while ocx is null.
        /// </summary>
        public virtual void AboutBox()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("AboutBox", ActiveXInvokeKind.MethodInvoke);
            ocx.AboutBox();
        }

        /// <summary>
        /// Nothing in this class calls this or fv_engine_uinit on its own, so host code decides
        /// when each runs and in what order.
        /// </summary>
        public virtual short fv_engine_init()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_engine_init", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_engine_init();
        }

        public virtual short fv_engine_uinit()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_engine_uinit", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_engine_uinit();
        }

        /// <summary>
        /// Start and stop calls only forward, and the wrapper keeps no flag. A second start, or a
        /// stop without a start, still reaches the control.
        /// </summary>
        public virtual short fv_start_register()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_start_register", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_start_register();
        }

        public virtual short fv_stop_register()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_stop_register", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_stop_register();
        }

        public virtual short fv_start_verify()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_start_verify", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_start_verify();
        }

        public virtual short fv_stop_verify()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_stop_verify", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_stop_verify();
        }

        /// <summary>
        /// len is a short passed by reference, so the control writes the template length back into
        /// the caller's variable along with the tpl object.
        /// </summary>
        public virtual short fv_get_template(ref object tpl, ref short len)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_get_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_get_template(ref tpl, ref len);
        }

        /// <summary>
        /// The file name, the object and the short length all go to the control unchanged. The
        /// wrapper does not check that tpl_len fits the object.
        /// </summary>
        public virtual short fv_save_template(string filename, object templatefile, short tpl_len)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_save_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_save_template(filename, templatefile, tpl_len);
        }

        /// <summary>
        /// para_type and value are both shorts sent as given. This wrapper holds no table of
        /// allowed parameter types or values.
        /// </summary>
        public virtual short fv_set_para(short para_type, short value)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_set_para", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_set_para(para_type, value);
        }

        /// <summary>
        /// The requested value comes back through ret, and the method's own short return is a
        /// separate value taken from the control.
        /// </summary>
        public virtual short fv_get_para(short para_type, ref short ret)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_get_para", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_get_para(para_type, ref ret);
        }

        public virtual short fv_verify_template(object cand, object tp1)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_verify_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_verify_template(cand, tp1);
        }

        /// <summary>
        /// tpl_list is an object passed through untouched, so whatever shape it needs is decided by
        /// the control.
        /// </summary>
        public virtual int fv_identify_template(object cand, object tpl_list)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_identify_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_identify_template(cand, tpl_list);
        }

        /// <summary>
        /// ctemplate is a string passed by value, so the control cannot hand a new string back
        /// through it. Only the short return reaches the caller.
        /// </summary>
        public virtual short fv_encode_template(object tpl, string ctemplate)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_encode_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_encode_template(tpl, ctemplate);
        }

        /// <summary>
        /// tpl is by reference, so the decoded object reaches the caller through that variable
        /// rather than through the return value.
        /// </summary>
        public virtual short fv_decode_template(string ctemplate, ref object tpl)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_decode_template", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_decode_template(ctemplate, ref tpl);
        }

        /// <summary>
        /// The returned object is the kind of value the cache methods take as fhandle. Nothing in
        /// this class releases it on its own; fv_free_cacheDB is the forwarding call that hands it
        /// back to the control.
        /// </summary>
        public virtual object fv_creat_cacheDB()
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_creat_cacheDB", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_creat_cacheDB();
        }

        public virtual short fv_free_cacheDB(object fhandle)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_free_cacheDB", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_free_cacheDB(fhandle);
        }

        /// <summary>
        /// Like fv_add_template_to_cacheDB, but it passes a template file name instead of a
        /// template object and length.
        /// </summary>
        public virtual short fv_add_tpl_file_to_cacheDB(object fhandle, int fv_id, string templatefile)
        {
            if (ocx == null)
                throw new AxHost.InvalidActiveXStateException("fv_add_tpl_file_to_cacheDB", ActiveXInvokeKind.MethodInvoke);
            return ocx.fv_add_tpl_file_to_cacheDB(fhandle, fv_id, templatefile);
        }

        /// <summary>
        /// Called by AxHost once the control exists. The multicaster is handed this wrapper so it
        /// can call the internal RaiseOn methods, and the cookie ties it to the control's
        /// _DZenlanoEvents connection point. If either step throws, the exception is dropped and no
        /// reader events reach the host form, though properties and methods still work.
        /// </summary>
        protected override void CreateSink()
        {

            // The multicaster must exist before the cookie is built, because the cookie receives
            // it as the sink.
            try
            {
                eventMulticaster = new AxZenlanoEventMulticaster(this);
                // Uses ocx as the event source, so it relies on AttachInterfaces having set ocx.
                // If ocx is null here, no connection is made and the catch hides the failure.
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(_DZenlanoEvents));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this when it tears down the event connection. The catch also absorbs the
        /// null dereference when a failed CreateSink left cookie unassigned.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // After the disconnect the control no longer reaches the multicaster, so no
                // RaiseOn method runs for later control events.
                cookie.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A failed cast is swallowed and leaves ocx null. From then on every wrapper member throws
        /// InvalidActiveXStateException rather than surfacing the original error.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the underlying COM object, and casting it to _DZenlano yields the
                // interface every forwarding member uses.
                ocx = (_DZenlano)GetOcx();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Internal so the multicaster can call it. When handlers are attached, they all run in the
        /// order they were added, and an exception from one stops the rest and propagates back to
        /// the caller.
        /// </summary>
        internal void RaiseOnon_image_valid(object sender, _DZenlanoEvents_on_image_validEvent e)
        {
            if (on_image_validHandlers != null)
                on_image_validHandlers(sender, e);
        }
        /// <summary>
        /// Same pattern as RaiseOnon_image_valid: nothing runs while on_feature_extractedHandlers
        /// is null.
        /// </summary>
        internal void RaiseOnon_feature_extracted(object sender, _DZenlanoEvents_on_feature_extractedEvent e)
        {
            if (on_feature_extractedHandlers != null)
                on_feature_extractedHandlers(sender, e);
        }
        /// <summary>
        /// Passes the multicaster's sender and event object through unchanged to the on_register
        /// handlers.
        /// </summary>
        internal void RaiseOnon_register(object sender, _DZenlanoEvents_on_registerEvent e)
        {
            if (on_registerHandlers != null)
                on_registerHandlers(sender, e);
        }
        /// <summary>
        /// Same null check and pass-through for on_register_tofile.
        /// </summary>
        internal void RaiseOnon_register_tofile(object sender, _DZenlanoEvents_on_register_tofileEvent e)
        {
            if (on_register_tofileHandlers != null)
                on_register_tofileHandlers(sender, e);
        }
        /// <summary>
        /// Same null check and pass-through for on_verify.
        /// </summary>
        internal void RaiseOnon_verify(object sender, _DZenlanoEvents_on_verifyEvent e)
        {
            if (on_verifyHandlers != null)
                on_verifyHandlers(sender, e);
        }
        /// <summary>
        /// Same null check and pass-through for on_verify_tofile.
        /// </summary>
        internal void RaiseOnon_verify_tofile(object sender, _DZenlanoEvents_on_verify_tofileEvent e)
        {
            if (on_verify_tofileHandlers != null)
                on_verify_tofileHandlers(sender, e);
        }
        /// <summary>
        /// Passes the sender and EventArgs from the multicaster straight to the on_finger_in
        /// handlers.
        /// </summary>
        internal void RaiseOnon_finger_in(object sender, System.EventArgs e)
        {
            if (on_finger_inHandlers != null)
                on_finger_inHandlers(sender, e);
        }
        /// <summary>
        /// Same as RaiseOnon_finger_in, for the finger-out handlers.
        /// </summary>
        internal void RaiseOnon_finger_out(object sender, System.EventArgs e)
        {
            if (on_finger_outHandlers != null)
                on_finger_outHandlers(sender, e);
        }

        /// <summary>
        /// Same null check and pass-through for on_dev_status. This event is separate from the
        /// dev_status property, and raising it does not change or read that property.
        /// </summary>
        internal void RaiseOnon_dev_status(object sender, _DZenlanoEvents_on_dev_statusEvent e)
        {
            if (on_dev_statusHandlers != null)
                on_dev_statusHandlers(sender, e);
        }
        /// <summary>
        /// Same null check and pass-through for on_firmware_upgrade. Nothing here ties it to
        /// fv_firmware_upgrade or fv_upgrade_progress.
        /// </summary>
        internal void RaiseOnon_firmware_upgrade(object sender, _DZenlanoEvents_on_firmware_upgradeEvent e)
        {
            if (on_firmware_upgradeHandlers != null)
                on_firmware_upgradeHandlers(sender, e);
        }

    }
}

#pragma warning restore 1591
