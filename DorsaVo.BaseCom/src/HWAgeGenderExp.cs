/*
 * Declares cdecl P/Invoke entry points in AgeGenderExp.dll for age and gender classification and
 * expression judging, with sequential structs that mirror the native layout.
 */
using System;
using System.Runtime.InteropServices;

namespace DorsaVo.BaseCom
{
    public class HWAgeGenderExp
    {
        /// <summary>
        /// Field order must match the native struct, since it is passed by ref as left-eye then
        /// right-eye coordinates.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EyePosition
        {
            public int leftX;
            public int leftY;
            public int rightX;
            public int rightY;
            public void setPosition(int lX, int lY, int rX, int rY)
            {
                leftX = lX;
                leftY = lY;
                rightX = rX;
                rightY = rY;
            }
        }
        [StructLayout(LayoutKind.Sequential)]
        public struct Age
        {
            public int ageInterval;
            public int estimatedAge;
        } ;
        public enum HWResult
        {
            S_OK = 0,
            /// <summary>
            /// S_FAIL takes the implicit value 1.
            /// </summary>
            S_FAIL
        }
        [DllImport("AgeGenderExp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWResult HW_AgeAndGenderClassification(
            IntPtr pImgData,
            int nWidth,
            int nHeight,
            ref EyePosition pEye,
            out int nResGender,
            out Age nResAge
            );
        /// <summary>
        /// Takes eye and mouth corner coordinates as separate ints instead of a struct, and returns
        /// a result and a score through out ints.
        /// </summary>
        [DllImport("AgeGenderExp.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern HWResult HW_JudgeExp(IntPtr pbImg, int iLeftEyeX, int iLeftEyeY, int iRightEyeX, int iRightEyeY, int iLeftMouthX, int iLeftMouthY, int iRightMouthX, int iRightMouthY, int iWidth, int iHeight, out int piRst, out int piScore);
    }
}
