// Stand-in for the video library's imaging filter (AForge.Imaging.Filters.Grayscale): a real
// conversion to an 8-bit grayscale image with the given channel weights.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace AForge.Imaging.Filters
{
    public class Grayscale
    {
        private readonly double red, green, blue;

        public Grayscale(double cr, double cg, double cb)
        {
            red = cr;
            green = cg;
            blue = cb;
        }

        /// <summary>Returns a new 8bpp indexed image with a gray palette: one byte a pixel.</summary>
        public Bitmap Apply(Bitmap image)
        {
            int width = image.Width, height = image.Height;
            Rectangle all = new Rectangle(0, 0, width, height);
            BitmapData src = image.LockBits(all, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] pixels = new byte[src.Stride * height];
            Marshal.Copy(src.Scan0, pixels, 0, pixels.Length);
            int srcStride = src.Stride;
            image.UnlockBits(src);

            Bitmap gray = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            ColorPalette palette = gray.Palette;
            for (int i = 0; i < 256; i++)
                palette.Entries[i] = Color.FromArgb(i, i, i);
            gray.Palette = palette;
            BitmapData dst = gray.LockBits(all, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
            byte[] row = new byte[dst.Stride];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = y * srcStride + x * 4; // B, G, R, A
                    row[x] = (byte)Math.Min(255, red * pixels[p + 2] + green * pixels[p + 1] + blue * pixels[p]);
                }
                Marshal.Copy(row, 0, dst.Scan0 + y * dst.Stride, dst.Stride);
            }
            gray.UnlockBits(dst);
            return gray;
        }
    }
}
