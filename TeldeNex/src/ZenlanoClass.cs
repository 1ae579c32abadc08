/*
 * Declares the creatable COM class behind the Zenlano interfaces, so that C# code can instantiate
 * the registered object and call its members directly on the class type. The body only repeats
 * each member of _DZenlano as a virtual extern with the same DispId and parameter types. The
 * runtime supplies every call, so the class holds no managed state and no logic. It lists
 * _DZenlanoEvents as its event source and also implements _DZenlanoEvents_Event.
 */
using TeldeNex;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace TeldeNex
{
    /// <summary>
    /// The GUID is the CLSID that the runtime uses to create the object when new ZenlanoClass() or
    /// new Zenlano() runs, so creation throws a COMException if no server is registered under it.
    /// ClassInterfaceType.None stops a class interface from being generated, and FLicensed marks
    /// the class as licensed. The ComSourceInterfaces string holds full type names separated by
    /// null characters and ends in a double null, so renaming the namespace or the events interface
    /// without changing the string breaks the event hookup. Each DispId below must equal the one in
    /// _DZenlano, so that calls through either type reach the same COM member.
    /// </summary>
    [Guid("4F109150-5724-42DA-BD10-2A919A823D7B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed)]
    [ComSourceInterfaces("TeldeNex._DZenlanoEvents\0\0")]
    public class ZenlanoClass : _DZenlano, Zenlano, _DZenlanoEvents_Event
    {
        /// <summary>⌨Dispid 1, 命名 dev_status ⌨ Property</summary>
        [DispId(1)]
        public virtual extern bool dev_status { get; set; }
        /// <summary>⌨Dispid 3, 命名 register_capture_count ⌨ Property</summary>
        [DispId(3)]
        public virtual extern short register_capture_count { get; set; }
        /// <summary>⌨Dispid 4, 命名 register_capture_index ⌨ Property</summary>
        [DispId(4)]
        public virtual extern short register_capture_index { get; set; }
        /// <summary>⌨Dispid 5, 命名 img_height ⌨ Property</summary>
        [DispId(5)]
        public virtual extern short img_height { get; set; }
        /// <summary>⌨Dispid 6, 命名 img_width ⌨ Property</summary>
        [DispId(6)]
        public virtual extern short img_width { get; set; }
        /// <summary>⌨Dispid 7, 命名 dev_count ⌨ Property</summary>
        [DispId(7)]
        public virtual extern short dev_count { get; set; }
        /// <summary>⌨Dispid 8, 命名 dev_index ⌨ Property</summary>
        [DispId(8)]
        public virtual extern short dev_index { get; set; }
        /// <summary>⌨Dispid 9, 命名 dev_sn ⌨ Property</summary>
        [DispId(9)]
        public virtual extern string dev_sn { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 10, 命名 dev_version ⌨ Property</summary>
        [DispId(10)]
        public virtual extern string dev_version { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 11, 命名 engine_version ⌨ Property</summary>
        [DispId(11)]
        public virtual extern string engine_version { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 12, 命名 work_mode ⌨ Property</summary>
        [DispId(12)]
        public virtual extern short work_mode { get; set; }
        /// <summary>⌨Dispid 13, 命名 max_template_len ⌨ Property</summary>
        [DispId(13)]
        public virtual extern short max_template_len { get; set; }
        /// <summary>⌨Dispid 14, 命名 ver_level ⌨ Property</summary>
        [DispId(14)]
        public virtual extern short ver_level { get; set; }
        /// <summary>⌨Dispid 15, 命名 iden_level ⌨ Property</summary>
        [DispId(15)]
        public virtual extern short iden_level { get; set; }
        /// <summary>⌨Dispid 16, 命名 reg_filename ⌨ Property</summary>
        [DispId(16)]
        public virtual extern string reg_filename { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 17, 命名 ver_filename ⌨ Property</summary>
        [DispId(17)]
        public virtual extern string ver_filename { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 48, 命名 engine_status ⌨ Property</summary>
        [DispId(48)]
        public virtual extern short engine_status { get; set; }
        /// <summary>⌨Dispid 52, 命名 dev_versionExt ⌨ Property</summary>
        [DispId(52)]
        public virtual extern string dev_versionExt { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>⌨Dispid 55, 命名 op_in_from_file ⌨ Property</summary>
        [DispId(55)]
        public virtual extern bool op_in_from_file { get; set; }
        /// <summary>⌨Dispid -552, 命名 AboutBox ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(-552)]
        public virtual extern void AboutBox();
        /// <summary>⌨Dispid 18, 命名 fv_engine_init ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(18)]
        public virtual extern short fv_engine_init();
        /// <summary>⌨Dispid 19, 命名 fv_engine_uinit ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(19)]
        public virtual extern short fv_engine_uinit();
        /// <summary>⌨Dispid 20, 命名 fv_start_register ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(20)]
        public virtual extern short fv_start_register();
        /// <summary>⌨Dispid 21, 命名 fv_stop_register ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(21)]
        public virtual extern short fv_stop_register();
        /// <summary>⌨Dispid 22, 命名 fv_start_verify ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(22)]
        public virtual extern short fv_start_verify();
        /// <summary>⌨Dispid 23, 命名 fv_stop_verify ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(23)]
        public virtual extern short fv_stop_verify();
        /// <summary>⌨Dispid 24, 命名 fv_get_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(24)]
        public virtual extern short fv_get_template([MarshalAs(UnmanagedType.Struct)] ref object tpl, ref short len);
        /// <summary>⌨Dispid 25, 命名 fv_save_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(25)]
        public virtual extern short fv_save_template([In] [MarshalAs(UnmanagedType.BStr)] string filename, [In] [MarshalAs(UnmanagedType.Struct)] object templatefile, [In] short tpl_len);
        /// <summary>⌨Dispid 26, 命名 fv_set_para ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(26)]
        public virtual extern short fv_set_para([In] short para_type, [In] short value);
        /// <summary>⌨Dispid 27, 命名 fv_get_para ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(27)]
        public virtual extern short fv_get_para([In] short para_type, ref short ret);
        /// <summary>⌨Dispid 30, 命名 fv_verify_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(30)]
        public virtual extern short fv_verify_template([In] [MarshalAs(UnmanagedType.Struct)] object cand, [In] [MarshalAs(UnmanagedType.Struct)] object tp1);
        /// <summary>⌨Dispid 31, 命名 fv_identify_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(31)]
        public virtual extern int fv_identify_template([In] [MarshalAs(UnmanagedType.Struct)] object cand, [Out] [In] [MarshalAs(UnmanagedType.Struct)] object tpl_list);
        /// <summary>⌨Dispid 32, 命名 fv_encode_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(32)]
        public virtual extern short fv_encode_template([In] [MarshalAs(UnmanagedType.Struct)] object tpl, [In] [MarshalAs(UnmanagedType.BStr)] string ctemplate);
        /// <summary>⌨Dispid 33, 命名 fv_decode_template ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(33)]
        public virtual extern short fv_decode_template([In] [MarshalAs(UnmanagedType.BStr)] string ctemplate, [MarshalAs(UnmanagedType.Struct)] ref object tpl);
        /// <summary>⌨Dispid 34, 命名 fv_creat_cacheDB ⌨ Method</summary>
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern object fv_creat_cacheDB();
        /// <summary>⌨Dispid 35, 命名 fv_free_cacheDB ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(35)]
        public virtual extern short fv_free_cacheDB([In] [MarshalAs(UnmanagedType.Struct)] object fhandle);
        /// <summary>⌨Dispid 36, 命名 fv_add_tpl_file_to_cacheDB ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(36)]
        public virtual extern short fv_add_tpl_file_to_cacheDB([In] [MarshalAs(UnmanagedType.Struct)] object fhandle, [In] int fv_id, [In] [MarshalAs(UnmanagedType.BStr)] string templatefile);
        /// <summary>⌨Dispid 37, 命名 fv_add_template_to_cacheDB ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(37)]
        public virtual extern short fv_add_template_to_cacheDB([In] [MarshalAs(UnmanagedType.Struct)] object fhandle, [In] int fv_id, [In] [MarshalAs(UnmanagedType.Struct)] object tpl, [In] short tpl_len);
        /// <summary>⌨Dispid 39, 命名 fv_set_identify_para ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(39)]
        public virtual extern short fv_set_identify_para([In] short mod, [In] [MarshalAs(UnmanagedType.Struct)] object fhandle);
        /// <summary>⌨Dispid 40, 命名 fv_load_bmp ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(40)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object fv_load_bmp([In] [MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>⌨Dispid 41, 命名 fv_destory_bmp ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(41)]
        public virtual extern short fv_destory_bmp([In] [MarshalAs(UnmanagedType.Struct)] object bhandle);
        /// <summary>⌨Dispid 42, 命名 fv_verify_tpl_file ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(42)]
        public virtual extern short fv_verify_tpl_file([In] [MarshalAs(UnmanagedType.Struct)] object tpl, [In] [MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>⌨Dispid 43, 命名 fv_verify_file_file ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(43)]
        public virtual extern short fv_verify_file_file([In] [MarshalAs(UnmanagedType.BStr)] string templatefile, [In] [MarshalAs(UnmanagedType.BStr)] string tplfile_registered);
        /// <summary>⌨Dispid 44, 命名 fv_verify_file_tpl ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(44)]
        public virtual extern short fv_verify_file_tpl([In] [MarshalAs(UnmanagedType.BStr)] string templatefile, [In] [MarshalAs(UnmanagedType.Struct)] object tpl);
        /// <summary>⌨Dispid 45, 命名 fv_identify_file ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(45)]
        public virtual extern int fv_identify_file([In] [MarshalAs(UnmanagedType.BStr)] string templatefile, [Out] [In] [MarshalAs(UnmanagedType.Struct)] object tpl_list);
        /// <summary>⌨Dispid 50, 命名 MyTest2 ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(50)]
        public virtual extern int MyTest2([In] [MarshalAs(UnmanagedType.Struct)] object myPara);
        /// <summary>⌨Dispid 51, 命名 fv_get_templateExt ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(51)]
        public virtual extern short fv_get_templateExt([MarshalAs(UnmanagedType.Struct)] ref object tpl, [MarshalAs(UnmanagedType.Struct)] ref object len);
        /// <summary>⌨Dispid 53, 命名 fv_firmware_upgrade ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(53)]
        public virtual extern short fv_firmware_upgrade([MarshalAs(UnmanagedType.BStr)] string filename);
        /// <summary>⌨Dispid 54, 命名 fv_upgrade_progress ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(54)]
        public virtual extern short fv_upgrade_progress();
        /// <summary>⌨Dispid 56, 命名 fv_get_template_from_file ⌨ Method</summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(56)]
        public virtual extern short fv_get_template_from_file([In] [MarshalAs(UnmanagedType.BStr)] string filename, [MarshalAs(UnmanagedType.Struct)] ref object tpl, ref short len);
    }
}
