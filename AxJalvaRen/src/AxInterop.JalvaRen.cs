/*
 * Wraps a COM ActiveX control in a Windows Forms AxHost so that forms and the designer can host
 * it. The host class keeps a typed interface to the live control in a field, and each public
 * method checks that field and then forwards its arguments unchanged, returning the control's own
 * int result where there is one. Windows Forms first calls AttachInterfaces to fill that field and
 * then CreateSink to link an event sink object to the control. DetachSink later cuts that link
 * when the control is torn down.
 */
namespace AxJalvaRen {
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The class id here is the same one passed to the base constructor, and AxHost uses it to
    /// create the COM object. DesignTimeVisible lets the designer offer the control.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{1a3cb92f-89c0-44b8-982f-9421a6171bb6}")]
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    public class AxSYRIZOCapActiveX : System.Windows.Forms.AxHost {
        
        /// <summary>
        /// Stays null until AttachInterfaces succeeds. Every wrapper method tests it first, so
        /// calls made before the control exists, or after the cast failed, throw
        /// InvalidActiveXStateException rather than a NullReferenceException.
        /// </summary>
        private JalvaRen._DXYDCapActiveX ocx;
        
        /// <summary>
        /// Receives calls from the control's event connection point. It is created in CreateSink
        /// and holds a reference back to this host.
        /// </summary>
        private AxSYRIZOCapActiveXEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Represents the live connection-point link made in CreateSink. DetachSink uses it to
        /// disconnect.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        
        public AxSYRIZOCapActiveX() : 
                base("1a3cb92f-89c0-44b8-982f-9421a6171bb6") {
            // Registers AboutBox with AxHost so the host's about-box request reaches the control
            // through the same null-checked path.
            this.SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
        }
        
        public virtual void AboutBox() {
            // This guard is repeated in every wrapper. The exception names the member and marks it
            // as a method call, so the error shows which call was made too early.
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        public virtual int Initial() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Initial", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Initial();
        }
        
        public virtual int StartRunEx(int devIndex, int resWidth, int resHeight, int runMode) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("StartRunEx", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The four ints go to the control as given and its int result comes back unchanged.
            // Nothing here checks ranges or reads the return code.
            return this.ocx.StartRunEx(devIndex, resWidth, resHeight, runMode);
        }
        
        public virtual void OpenAutomaticExposure(bool bIsOpenAE) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OpenAutomaticExposure", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OpenAutomaticExposure(bIsOpenAE);
        }
        
        public virtual int Destory() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Destory", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.Destory();
        }
        
        public virtual int CaptureImage(string fileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CaptureImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.CaptureImage(fileName);
        }
        
        public virtual int SetImageColorMode(int index) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageColorMode", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetImageColorMode(index);
        }
        
        public virtual void SetImageDPI(int ndpi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageDPI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetImageDPI(ndpi);
        }
        
        public virtual int SetCurrentDevDPI(float xdpi, float ydpi) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetCurrentDevDPI", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetCurrentDevDPI(xdpi, ydpi);
        }
        
        public virtual int AutoCrop(bool adjustSkew) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AutoCrop", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.AutoCrop(adjustSkew);
        }
        
        public virtual int SetBrightness(int briNum) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBrightness", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetBrightness(briNum);
        }
        
        public virtual int EncodeBase64(string fileNameSrc, string fileNameDst) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EncodeBase64", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.EncodeBase64(fileNameSrc, fileNameDst);
        }
        
        public virtual int SetImageFormat(int imageFormatIndex) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImageFormat", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.SetImageFormat(imageFormatIndex);
        }
        
        public virtual int JpegToPdf(string jpegFileNames, string pdfFileName) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("JpegToPdf", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.JpegToPdf(jpegFileNames, pdfFileName);
        }
        
        /// <summary>
        /// All thirteen arguments are forwarded in declared order. Any change to this signature
        /// must keep that order in step with the interface method.
        /// </summary>
        public virtual int AddWaterMark(int nPosition, string waterText, string strFontName, int nAutoHeight, int nFontHeight, int nFontColor, int nEmptyFont, int nDegree45, int nItalic, int nUnderLine, int nStrikeOut, int nFontWeight, int nTrans) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddWaterMark", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.AddWaterMark(nPosition, waterText, strFontName, nAutoHeight, nFontHeight, nFontColor, nEmptyFont, nDegree45, nItalic, nUnderLine, nStrikeOut, nFontWeight, nTrans);
        }
        
        /// <summary>
        /// Any exception while building the sink or connecting is swallowed. The control then still
        /// works but raises no events, and cookie can be left null.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxSYRIZOCapActiveXEventMulticaster(this);
                // Advises the control's connection point for _DXYDCapActiveXEvents, so the control
                // calls into the multicaster for that interface.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(JalvaRen._DXYDCapActiveXEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// If CreateSink never set cookie, the call below throws and the catch absorbs it, so
        /// teardown always continues.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The cast result feeds ocx. If GetOcx returns null or the cast fails, the exception is
        /// swallowed, ocx stays null, and later wrapper calls throw through their guards.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((JalvaRen._DXYDCapActiveX)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented event interface to COM, which is the
    /// interface the connection point expects.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSYRIZOCapActiveXEventMulticaster : JalvaRen._DXYDCapActiveXEvents {
        
        /// <summary>
        /// Back reference to the host, given at construction and never replaced.
        /// </summary>
        private AxSYRIZOCapActiveX parent;
        
        public AxSYRIZOCapActiveXEventMulticaster(AxSYRIZOCapActiveX parent) {
            this.parent = parent;
        }
    }
}
