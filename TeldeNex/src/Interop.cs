#pragma warning disable 1591

namespace TeldeNex
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using ComTypes = System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// The GUID is the interface ID of the object's dispatch interface. InterfaceIsIDispatch makes
    /// each call an IDispatch::Invoke keyed by the member's DispId, so a DispId that differs from
    /// the object's own ID calls the wrong member or fails at run time. Zenlano reuses this GUID.
    /// </summary>
    [ComImport, Guid("6321B515-C02C-403F-970B-96F9993E2FDA"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DZenlano
    {
        /// <summary>
        /// bool properties cross as VARIANT_BOOL, and short properties as 16-bit integers, so any
        /// value set on them must fall in -32768 through 32767.
        /// </summary>
        [DispId(1)]
        bool dev_status { get; set; }
        [DispId(3)]
        short register_capture_count { get; set; }
        [DispId(4)]
        short register_capture_index { get; set; }
        [DispId(5)]
        short img_height { get; set; }
        [DispId(6)]
        short img_width { get; set; }
        [DispId(7)]
        short dev_count { get; set; }
        [DispId(8)]
        short dev_index { get; set; }
        /// <summary>
        /// Members marked BStr cross as COM BSTRs, and the interop marshaller converts them to and
        /// from ordinary .NET strings on each call.
        /// </summary>
        [DispId(9)]
        string dev_sn { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(10)]
        string dev_version { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(11)]
        string engine_version { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(12)]
        short work_mode { get; set; }
        [DispId(13)]
        short max_template_len { get; set; }
        [DispId(14)]
        short ver_level { get; set; }
        [DispId(15)]
        short iden_level { get; set; }
        [DispId(16)]
        string reg_filename { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(17)]
        string ver_filename { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// The DispIds jump from 17 to 48, and later to 52 and 55. Each number must equal the
        /// object's own ID, so the gaps stay as they are rather than being closed by renumbering.
        /// </summary>
        [DispId(48)]
        short engine_status { get; set; }
        [DispId(52)]
        string dev_versionExt { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(55)]
        bool op_in_from_file { get; set; }
        /// <summary>
        /// -552 is the standard DISPID for an ActiveX control's About box, so this ID is set by
        /// convention and not by this object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-552)]
        void AboutBox();
        /// <summary>
        /// InternalCall with MethodCodeType.Runtime means these methods have no C# body, and the
        /// runtime supplies the call into the object. The returned short is an ordinary value, so
        /// nothing here turns a failing code into an exception, and callers must check it
        /// themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
        short fv_engine_init();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(19)]
        short fv_engine_uinit();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
        short fv_start_register();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(21)]
        short fv_stop_register();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(22)]
        short fv_start_verify();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(23)]
        short fv_stop_verify();
        /// <summary>
        /// tpl and len are both by reference. tpl crosses as a VARIANT that the object can replace,
        /// and len as a 16-bit integer that it can overwrite, so the caller reads the results back
        /// from its own variables after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(24)]
        short fv_get_template([MarshalAs(UnmanagedType.Struct)] ref object tpl, ref short len);
        /// <summary>
        /// Here the template VARIANT and its short length go in only, with a BSTR file name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(25)]
        short fv_save_template([MarshalAs(UnmanagedType.BStr)][In] string filename, [MarshalAs(UnmanagedType.Struct)][In] object templatefile, [In] short tpl_len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(26)]
        short fv_set_para([In] short para_type, [In] short value);
        /// <summary>
        /// The value read comes back through ret by reference, kept apart from the short status
        /// that the method returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(27)]
        short fv_get_para([In] short para_type, ref short ret);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(30)]
        short fv_verify_template([MarshalAs(UnmanagedType.Struct)][In] object cand, [MarshalAs(UnmanagedType.Struct)][In] object tp1);
        /// <summary>
        /// This returns an int where most methods return a short. tpl_list is a by-value object
        /// marshalled as a VARIANT and marked In and Out.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(31)]
        int fv_identify_template([MarshalAs(UnmanagedType.Struct)][In] object cand, [MarshalAs(UnmanagedType.Struct)][Out, In] object tpl_list);
        /// <summary>
        /// ctemplate is a by-value string, so no text flows back through it. fv_decode_template
        /// takes a BSTR in and writes its result into tpl by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(32)]
        short fv_encode_template([MarshalAs(UnmanagedType.Struct)][In] object tpl, [MarshalAs(UnmanagedType.BStr)] string ctemplate);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(33)]
        short fv_decode_template([MarshalAs(UnmanagedType.BStr)] string ctemplate, [MarshalAs(UnmanagedType.Struct)] ref object tpl);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(34)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object fv_creat_cacheDB();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(35)]
        short fv_free_cacheDB([MarshalAs(UnmanagedType.Struct)][In] object fhandle);
        /// <summary>
        /// fv_id is a 32-bit int, wider than the shorts used for lengths and parameters elsewhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(36)]
        short fv_add_tpl_file_to_cacheDB([MarshalAs(UnmanagedType.Struct)][In] object fhandle, [In] int fv_id, [MarshalAs(UnmanagedType.BStr)] string templatefile);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(37)]
        short fv_add_template_to_cacheDB([MarshalAs(UnmanagedType.Struct)][In] object fhandle, [In] int fv_id, [MarshalAs(UnmanagedType.Struct)][In] object tpl, [In] short tpl_len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(39)]
        short fv_set_identify_para([In] short mod, [MarshalAs(UnmanagedType.Struct)][In] object fhandle);
        /// <summary>
        /// Like fv_creat_cacheDB, this returns a bare object. fv_destory_bmp takes an object named
        /// bhandle, and the types alone do not pair the two calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(40)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object fv_load_bmp([MarshalAs(UnmanagedType.BStr)][In] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(41)]
        short fv_destory_bmp([MarshalAs(UnmanagedType.Struct)][In] object bhandle);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(42)]
        short fv_verify_tpl_file([MarshalAs(UnmanagedType.Struct)][In] object tpl, [MarshalAs(UnmanagedType.BStr)][In] string filename);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(43)]
        short fv_verify_file_file([MarshalAs(UnmanagedType.BStr)][In] string templatefile, [MarshalAs(UnmanagedType.BStr)][In] string tplfile_registered);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(44)]
        short fv_verify_file_tpl([MarshalAs(UnmanagedType.BStr)][In] string templatefile, [MarshalAs(UnmanagedType.Struct)][In] object tpl);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(45)]
        int fv_identify_file([MarshalAs(UnmanagedType.BStr)][In] string templatefile, [MarshalAs(UnmanagedType.Struct)][Out, In] object tpl_list);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(50)]
        int MyTest2([MarshalAs(UnmanagedType.Struct)][In] object myPara);
        /// <summary>
        /// Unlike fv_get_template, len here is a by-reference VARIANT rather than a short, so the
        /// caller must unbox whatever value the object writes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(51)]
        short fv_get_templateExt([MarshalAs(UnmanagedType.Struct)] ref object tpl, [MarshalAs(UnmanagedType.Struct)] ref object len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(53)]
        short fv_firmware_upgrade([MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>
        /// This takes no arguments and returns a short. The events interface has a separate
        /// on_firmware_upgrade that reports only a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(54)]
        short fv_upgrade_progress();
        /// <summary>
        /// This takes a BSTR file name in and fills the same by-reference tpl and len pair as
        /// fv_get_template.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(56)]
        short fv_get_template_from_file([MarshalAs(UnmanagedType.BStr)][In] string filename, [MarshalAs(UnmanagedType.Struct)] ref object tpl, ref short len);
    }

    /// <summary>
    /// This is the source interface for the events the object raises, and ZenlanoClass names it in
    /// ComSourceInterfaces. The object invokes these members through IDispatch by the DispIds
    /// below, so each ID must match the one the object fires. Its GUID differs from _DZenlano's.
    /// </summary>
    [ComImport, Guid("05F898B1-B56D-409D-8659-5DB57BBD66F4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DZenlanoEvents
    {
        /// <summary>
        /// img arrives as a by-reference VARIANT, with its length as a separate int next to the
        /// bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(2)]
        void on_image_valid([In] bool valid, [MarshalAs(UnmanagedType.Struct)][In, Out] ref object img, [In] int img_len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(3)]
        void on_feature_extracted([In] short quality);
        /// <summary>
        /// on_register and on_verify deliver a bool, a by-reference template VARIANT and a short
        /// length. The _tofile variants deliver only the bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(4)]
        void on_register([In] bool result, [MarshalAs(UnmanagedType.Struct)][In, Out] ref object ptemplate, [In] short tpl_len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(5)]
        void on_register_tofile([In] bool result);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(6)]
        void on_verify([In] bool result, [MarshalAs(UnmanagedType.Struct)][In, Out] ref object ptemplate, [In] short ptl_len);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(7)]
        void on_verify_tofile([In] bool result);
        /// <summary>
        /// on_finger_in and on_finger_out carry no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(8)]
        void on_finger_in();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(9)]
        void on_finger_out();
        /// <summary>
        /// status is a short, the same width as most method results.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(10)]
        void on_dev_status([In] short status);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(11)]
        void on_firmware_upgrade([In] bool result);
    }

    /// <summary>
    /// Shares the GUID of _DZenlano and names ZenlanoClass as its coclass, so "new Zenlano()" in C# creates an
    /// ZenlanoClass instance while exposing only the dispatch members.
    /// </summary>
    [ComImport, Guid("6321B515-C02C-403F-970B-96F9993E2FDA"), CoClass(typeof(ZenlanoClass))]
    public interface Zenlano : _DZenlano
    {
    }
}

#pragma warning restore 1591
