/*
 * Wraps a COM ActiveX control, identified by its class ID, as a Windows Forms control so that
 * forms can host it and call it from .NET code. AxHost creates the COM object, and
 * AttachInterfaces then stores its _DIDCardReader interface in the ocx field. Every property and
 * method forwards to ocx and throws InvalidActiveXStateException while ocx is still null. Events
 * flow the other way: CreateSink connects a multicaster to the control's _DIDCardReaderEvents
 * connection point, and DetachSink disconnects it through the saved cookie.
 */
namespace AxIDCARDREADERLib
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.Versioning;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>
    /// ClsidAttribute carries the same class ID that the constructor passes to AxHost, and
    /// DesignTimeVisible lets the control appear on the designer surface.
    /// </summary>
    [DesignTimeVisible(true), ClsidAttribute("{10946843-7507-44fe-ace8-2b3483d179b7}")]
    public class AxIDCardReader : AxHost
    {
        /// <summary>
        /// Typed COM interface of the hosted control. It stays null until AttachInterfaces
        /// succeeds, and each member below checks it before making any call.
        /// </summary>
        private IDCARDREADERLib._DIDCardReader ocx;
        /// <summary>
        /// Event sink handed to the connection point in CreateSink. It is built with a reference to
        /// this wrapper.
        /// </summary>
        private AxIDCardReaderEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle for the event connection. DetachSink needs it to disconnect, and it remains null
        /// if CreateSink failed before assigning it.
        /// </summary>
        private ConnectionPointCookie cookie;

        /// <summary>
        /// The class ID string has no braces, which is the form AxHost's constructor accepts. The
        /// COM object is not created here, so ocx is still null when the constructor returns.
        /// </summary>
        public AxIDCardReader() : 
                base("10946843-7507-44fe-ace8-2b3483d179b7")
        {
            // Registers AboutBox as the delegate AxHost calls for its About box. If it is invoked
            // before the control is attached, AboutBox throws.
            this.SetAboutBoxDelegate(new AboutBoxDelegate(this.AboutBox));
        }

        /// <summary>
        /// The COM Name property is exposed as CtlName, which leaves Control.Name, the Windows
        /// Forms name of this wrapper, untouched. Hidden serialization keeps the designer from
        /// writing the value into form code, so it is read and written only at run time.
        /// </summary>
        [DispId(1), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string CtlName
        {
            // The PropertyGet and PropertySet kinds in the exception tell the caller which
            // direction of access failed on the detached control.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Name;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CtlName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Name = value;
            }
        }

        /// <summary>
        /// Sex and each string property after it up to SAMID (DispIds 2 to 12) follow one pattern.
        /// The wrapper checks ocx, then reads or writes the same-named COM property directly, with
        /// no caching and no conversion.
        /// </summary>
        [DispId(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Sex
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Sex", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The value comes straight from the COM object on every read, so it reflects
                // whatever the control currently holds.
                return this.ocx.Sex;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Sex", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Sex = value;
            }
        }

        [DispId(3), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Nation
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Nation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Nation;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Nation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Nation = value;
            }
        }

        [DispId(4), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Born
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Born", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Born;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Born", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Born = value;
            }
        }

        /// <summary>
        /// Same forwarding pattern as the other string properties. A null ocx throws rather than
        /// returning an empty string.
        /// </summary>
        [DispId(5), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Address
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Address", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Address;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Address", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Address = value;
            }
        }

        [DispId(6), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string CardNo
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CardNo", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CardNo;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("CardNo", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CardNo = value;
            }
        }

        [DispId(7), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string IssuedAt
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("IssuedAt", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IssuedAt;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("IssuedAt", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IssuedAt = value;
            }
        }

        [DispId(8), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string EffectedDate
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EffectedDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EffectedDate;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EffectedDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EffectedDate = value;
            }
        }

        [DispId(9), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string ExpiredDate
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ExpiredDate", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ExpiredDate;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ExpiredDate", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ExpiredDate = value;
            }
        }

        /// <summary>
        /// Picture and Pic are two separate COM properties with DispIds 10 and 11. Each one
        /// forwards only to its own member on ocx.
        /// </summary>
        [DispId(10), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Picture
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Picture", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Picture;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Picture", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Picture = value;
            }
        }

        [DispId(11), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Pic
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Pic", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Pic;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Pic", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Pic = value;
            }
        }

        /// <summary>
        /// Forwards to the COM SAMID property, the last of the string properties in the DispId 2 to
        /// 12 run.
        /// </summary>
        [DispId(12), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string SAMID
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SAMID", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SAMID;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SAMID", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SAMID = value;
            }
        }

        /// <summary>
        /// Boolean pass-through to the COM init property. Setting it while ocx is null throws and
        /// does not reach the control.
        /// </summary>
        [DispId(13), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool init
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("init", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.init;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("init", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.init = value;
            }
        }

        /// <summary>
        /// Boolean pass-through to the COM initport property, with the same null check as init.
        /// </summary>
        [DispId(14), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool initport
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("initport", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.initport;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("initport", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.initport = value;
            }
        }

        /// <summary>
        /// String pass-through to the COM property named mesage, with the name kept exactly as the
        /// interface spells it.
        /// </summary>
        [DispId(15), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string mesage
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("mesage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.mesage;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("mesage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.mesage = value;
            }
        }

        /// <summary>
        /// Integer pass-through to the COM PictureLen property. The wrapper applies no range check,
        /// so any int value goes to the control unchanged.
        /// </summary>
        [DispId(16), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int PictureLen
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PictureLen", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PictureLen;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("PictureLen", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PictureLen = value;
            }
        }

        /// <summary>
        /// Calls the COM PicCode method with no arguments and returns its boolean result unchanged.
        /// MethodInvoke marks the failure as a method call rather than a property access.
        /// </summary>
        public virtual bool PicCode()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PicCode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PicCode();
        }

        /// <summary>
        /// Calls the COM ReadCard method and returns its string result as is. Any exception raised
        /// by the COM call is not caught here, so it reaches the caller.
        /// </summary>
        public virtual string ReadCard()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ReadCard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.ReadCard();
        }

        /// <summary>
        /// Shows the control's own About box. This is also the target of the delegate registered in
        /// the constructor.
        /// </summary>
        public virtual void AboutBox()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }

        /// <summary>
        /// AxHost override that hooks up COM events. Any exception is caught and discarded, so the
        /// control stays usable without events, and eventMulticaster or cookie may be left unset.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxIDCardReaderEventMulticaster(this);
                // Connects eventMulticaster as the sink for the _DIDCardReaderEvents interface on
                // ocx's connection point. The cookie is saved so that DetachSink can undo this
                // connection.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(IDCARDREADERLib._DIDCardReaderEvents));
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// AxHost override that removes the event connection. If CreateSink never set cookie, the
        /// resulting NullReferenceException is caught and discarded along with any disconnect
        /// error.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                this.cookie.Disconnect();
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// AxHost override that obtains the typed interface from the created COM object.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // If GetOcx returns an object that does not implement _DIDCardReader, the cast
                // throws and the exception is discarded. ocx then stays null, so every property
                // and method of this wrapper throws InvalidActiveXStateException.
                this.ocx = ((IDCARDREADERLib._DIDCardReader)(this.GetOcx()));
            }
            catch (Exception )
            {
            }
        }
    }
}
