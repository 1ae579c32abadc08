using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace SELTALIO.BLL
{
    /// <summary>
    /// The image editor's changes, made on the bitmap it is given.
    /// </summary>
    public class ImgDealTools
    {
        /// <summary>
        /// Every pixel becomes black or white by its brightness.
        /// </summary>
        public static void ImageToBlackWhite(Bitmap img)
        {
            Rectangle all = new Rectangle(0, 0, img.Width, img.Height);
            BitmapData data = img.LockBits(all, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            for (int y = 0; y < data.Height; y++)
            {
                for (int x = 0; x < data.Width; x++)
                {
                    int p = y * data.Stride + x * 4;
                    byte v = (pixels[p + 2] * 299 + pixels[p + 1] * 587 + pixels[p] * 114) / 1000 >= 128 ? (byte)255 : (byte)0;
                    pixels[p] = pixels[p + 1] = pixels[p + 2] = v;
                }
            }
            Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
            img.UnlockBits(data);
        }

        /// <summary>
        /// Turns the image clockwise by the angle in degrees: a quarter turn swaps its sides, any
        /// other angle turns it about its centre inside the same size, the corners left white.
        /// </summary>
        public static void ImageRotate(Bitmap img, int sin)
        {
            int angle = ((sin % 360) + 360) % 360;
            if (angle % 90 == 0)
            {
                img.RotateFlip(angle == 90 ? RotateFlipType.Rotate90FlipNone : angle == 180 ? RotateFlipType.Rotate180FlipNone : angle == 270 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
                return;
            }
            using (Bitmap copy = new Bitmap(img))
            using (Graphics g = Graphics.FromImage(img))
            {
                g.Clear(Color.White);
                g.TranslateTransform(img.Width / 2f, img.Height / 2f);
                g.RotateTransform(angle);
                g.TranslateTransform(-img.Width / 2f, -img.Height / 2f);
                g.DrawImage(copy, 0, 0, img.Width, img.Height);
            }
        }
    }
}
