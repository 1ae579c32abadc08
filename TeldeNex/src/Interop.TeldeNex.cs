/*
 * Declares delegate types that .NET code can use to handle the callbacks of the _DZenlanoEvents
 * event interface, one delegate per callback. Each delegate only fixes the parameters a handler
 * receives.
 */
namespace TeldeNex {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComVisible(false) keeps these delegates from being exposed to COM clients.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_dev_statusEventHandler(short status);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_feature_extractedEventHandler(short quality);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_finger_inEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_finger_outEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_firmware_upgradeEventHandler(bool result);
    
    /// <summary>
    /// MarshalAs UnmanagedType.Struct marshals the object as a COM VARIANT; img_len is passed next
    /// to it as a separate int.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_image_validEventHandler(bool valid, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object img, int img_len);
    
    /// <summary>
    /// The template arrives as a by-ref VARIANT, and its length is a short.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_registerEventHandler(bool result, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object ptemplate, short tpl_len);
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_register_tofileEventHandler(bool result);
    
    /// <summary>
    /// Same shape as the register callback: a result flag, a by-ref VARIANT and a short length.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_verifyEventHandler(bool result, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] ref object ptemplate, short ptl_len);
    
    /// <summary>
    /// Like register_tofile, this callback carries only a bool result.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DZenlanoEvents_on_verify_tofileEventHandler(bool result);
}
