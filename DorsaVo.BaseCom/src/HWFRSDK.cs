/*
 * Declares the cdecl P/Invoke surface of HWcompare.dll and the structs it fills. FaceFeatureCom
 * calls it in this order: HWInitialD, HWDetectAuthorizeCode, HWInitial for a handle, and
 * HWGetFeatureSize. After that come HWDetectFaceKeyPoints and HWExtractFeature for each image,
 * HWCompareFeature for each pair, and finally HWRelease and HWReleaseD. Struct field order and
 * sizes must match the native layout exactly.
 */
using System;
using System.Runtime.InteropServices;


namespace DorsaVo.BaseCom
{
    public class HWFRSDK
    {
        /// <summary>
        /// Has no StructLayout attribute, but C# structs default to sequential layout, so the four
        /// ints stay in order.
        /// </summary>
        public struct Pos
        {
            public int col;
            public int row;
            public int width;
            public int confi;
        }

        /// <summary>
        /// Fourteen Pos values of four ints each, 224 bytes inline in HWFaceInfo.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KeyPos
        {
            public Pos face;
            public Pos leftEye;
            public Pos rightEye;
            public Pos leftUpperEye;
            public Pos rightUpperEye;
            public Pos leftleftEye;
            public Pos leftrightEye;
            public Pos rightleftEye;
            public Pos rightrightEye;
            public Pos leftNostril;
            public Pos rightNostril;
            public Pos nosePoint;
            public Pos leftMouth;
            public Pos rightMouth;
        };
        
        /// <summary>
        /// Fields run top, bottom, left, right, not the left-top-right-bottom order Rectangle uses.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FaceRect
        {
            public int top;
            public int bottom;
            public int left;
            public int right;
        };

        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct HWFaceInfo
        {
            public FaceRect m_FaceRect;
            /// <summary>
            /// A fixed buffer keeps the 162 floats inline, so the struct stays blittable and can be
            /// passed as a raw pointer.
            /// </summary>
            public fixed float m_afKeyPoint[162];
            public KeyPos m_KeyPos;
        };
        

        public enum HWRESULT
        {
            S_OK = 0,
            S_FAIL
        };

        /// <summary>
        /// LPStr marshals the path as a null-terminated ANSI string.
        /// </summary>
        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWInitialD([MarshalAs(UnmanagedType.LPStr)]string libPath);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWReleaseD();

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWDetectAuthorizeCode([MarshalAs(UnmanagedType.LPStr)]string strAuthCode);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWInitial(ref IntPtr handle, [MarshalAs(UnmanagedType.LPStr)]string libPath);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWRelease(ref IntPtr handle);

        /// <summary>
        /// maxFace is by ref so the native side may change it; faceInfo must point to room for
        /// maxFace entries.
        /// </summary>
        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public unsafe static extern HWRESULT HWDetectFaceKeyPoints(IntPtr handle, IntPtr imageAddress, int width, int height, ref int maxFace, HWFaceInfo* faceInfo);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWSetLocationScale(IntPtr handle, int minScale, int scaleCover);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWGetLocationScale(IntPtr handle, ref int minScale, ref int scaleCover);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWSetLocationThreshold(IntPtr handle, float face, float eye);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWGetLocationThreshold(IntPtr handle, ref float face, ref float eye);

        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWGetFeatureSize(IntPtr handle, out int featureSize);

        /// <summary>
        /// The array is passed as a pointer to its first byte and must hold at least the
        /// HWGetFeatureSize count of bytes.
        /// </summary>
        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWRESULT HWExtractFeature(IntPtr handle, IntPtr imageAddress, int width, int height, ref HWFaceInfo faceInfo, [MarshalAs(UnmanagedType.LPArray)] Byte[] feature);

        public const int LEFT_EYE = 6;
        public const int RIGHT_RYR = 14;
        /// <summary>
        /// Takes raw pointers, so callers must pin both arrays for the call, as FaceFeatureCom does
        /// with fixed.
        /// </summary>
        [DllImport("HWcompare.dll", CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern HWRESULT HWCompareFeature(
                IntPtr handle,
                [In] byte* feature1,
                [In] byte* feature2,
                out float score);

    }
    
}
