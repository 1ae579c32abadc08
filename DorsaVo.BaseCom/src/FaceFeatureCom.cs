/*
 * Wraps the native face SDK around one shared engine handle and feature length kept in static
 * fields. Init loads and authorizes the SDK, GetFaceFeature turns a bitmap into a feature byte
 * array, Compare scores two such arrays, and Dispose releases the engine. Init must succeed before
 * the others are used. Each successful detection also overwrites recordFaceRect.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Windows.Forms;


namespace DorsaVo.BaseCom
{
    public delegate T RTHandler<T>();
    public class FaceFeatureCom
    {
        static string baseDir = Directory.GetCurrentDirectory();
        static IntPtr frHandle = IntPtr.Zero;
        /// <summary>
        /// Holds (-1,-1,-1,-1) until a face has been detected.
        /// </summary>
        public static Rectangle recordFaceRect = Rectangle.FromLTRB(-1, -1, -1, -1);
        static int featureSize = 0;
        static bool _IsInit = false;

        public static void Init()
        {
            // _IsInit is set only after every step succeeds, so a failed Init throws and can be
            // retried.
            if (_IsInit)
                return;
            if (HWFRSDK.HWInitialD(baseDir) != HWFRSDK.HWRESULT.S_OK)
            {
                throw new Exception("HWInitialD failed");
            }
            if (HWFRSDK.HWDetectAuthorizeCode("YOUR-AUTHORIZATION-CODE") != HWFRSDK.HWRESULT.S_OK)
            {
                throw new Exception("没有授权");
            }
            
            // Must follow HWInitialD and the authorization check; it creates the handle that all
            // later calls use.
            if (HWFRSDK.HWInitial(ref frHandle, baseDir) != HWFRSDK.HWRESULT.S_OK)
            {
                throw new Exception("HWInitial failed");
            }
            if (HWFRSDK.HWGetFeatureSize(frHandle, out featureSize) != HWFRSDK.HWRESULT.S_OK)
            {
                throw new Exception("HWGetFeatureSize failed");
            }
           
            _IsInit = true;
        }

        public static void Dispose()
        {
            if (frHandle == IntPtr.Zero)
                return;
            HWFRSDK.HWRelease(ref frHandle);
            HWFRSDK.HWReleaseD();
        }

        public unsafe static Byte[] GetFaceFeature(Bitmap image)
        {
            Bitmap ImageToUse = null;
            // Every input is scaled to 640x480 before graying; the scaled copy is disposed once
            // the gray image exists, and the caller's bitmap is left alone.
            if (image.Width != 640 || image.Height != 480)
            {
                ImageToUse = new Bitmap(image,640,480);
            }
            Bitmap gray = new AForge.Imaging.Filters.Grayscale(0.2125, 0.7154, 0.0721).Apply(ImageToUse==null?image:ImageToUse);
            if (ImageToUse != null)
                ImageToUse.Dispose();
            BitmapData bitmapData = gray.LockBits(new Rectangle(0, 0, gray.Width, gray.Height), ImageLockMode.ReadWrite, gray.PixelFormat);
            IntPtr ptr = bitmapData.Scan0;
            // maxFace is passed by ref with room for one face, matching the single faceInfo struct
            // on the stack.
            int maxFace = 1;
            HWFRSDK.HWFaceInfo faceInfo=new HWFRSDK.HWFaceInfo();
            bool flagFreeMemory = false;
            try
            {
                // GDI+ pads rows to a multiple of four bytes; at width 640 the stride is 640, so
                // normally no copy is made, and a padded image is copied into an unpadded buffer
                // that finally frees.
                if (bitmapData.Stride != bitmapData.Width)
                {
                    moveImage(ref ptr, bitmapData.Width, bitmapData.Height, bitmapData.Stride);
                    flagFreeMemory = true;
                }
                if (HWFRSDK.HWDetectFaceKeyPoints(frHandle, ptr, gray.Width, gray.Height, ref maxFace, &faceInfo) != HWFRSDK.HWRESULT.S_OK)
                {
                    return null;
                }
                recordFaceRect = Rectangle.FromLTRB(faceInfo.m_FaceRect.left, faceInfo.m_FaceRect.top, faceInfo.m_FaceRect.right, faceInfo.m_FaceRect.bottom);
                Byte[] feature = new Byte[featureSize];
                // Extraction reuses the same pixel buffer and the key points just detected.
                if (HWFRSDK.HWExtractFeature(frHandle, ptr, gray.Width, gray.Height, ref faceInfo, feature) != HWFRSDK.HWRESULT.S_OK)
                {
                    return null;
                }
                return feature;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (flagFreeMemory)
                {
                    Marshal.FreeHGlobal(ptr);
                }
                gray.UnlockBits(bitmapData);
                gray.Dispose();
            }
            
        }

        /// <summary>
        /// Lowest similarity score, from HWCompareFeature, at which two faces count as the same
        /// person.
        /// </summary>
        const float CompareThreshold = 0.8f;

        /// <summary>
        /// Compares two features from GetFaceFeature through the SDK; a missing feature, or one
        /// of another size, never matches.
        /// </summary>
        public unsafe static bool Compare(Byte[] feature1, Byte[] feature2)
        {
            if (feature1 == null || feature2 == null || feature1.Length != featureSize || feature2.Length != featureSize)
                return false;
            float score;
            // fixed pins both arrays so the native call reads stable addresses.
            fixed (byte* f1 = feature1, f2 = feature2)
            {
                if (HWFRSDK.HWCompareFeature(frHandle, f1, f2, out score) != HWFRSDK.HWRESULT.S_OK)
                    return false;
            }
            return score >= CompareThreshold;
        }

        /// <summary>
        /// copies the image data into a new buffer without row padding
        /// </summary>
        unsafe static private void moveImage(
            ref IntPtr ptr,
            int width, int height, int stride)
        {
            // Copies only the first width bytes of each stride-long row; for example, width 641
            // with stride 644 drops 3 padding bytes per row. The caller owns the new buffer.
            byte* tmp = (byte*)Marshal.AllocHGlobal(width * height).ToPointer();
            byte* src = (byte*)ptr.ToPointer();
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                    tmp[row * width + col] = src[row * stride + col];
            ptr = new IntPtr(tmp);
        }
    }
}
