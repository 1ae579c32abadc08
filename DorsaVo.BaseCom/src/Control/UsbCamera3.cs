/*
 * Shows a live webcam feed in a player kept at a 4:3 shape, centered in the control and cropped at
 * the sides when the control is too narrow. OpenSB tries each DirectShow video input device until
 * one runs, CloseSB stops it, and GetPicture returns the current frame, optionally cut down to the
 * visible part. ReSizePan sets picwcent on every resize, and GetPicture uses it for its crop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using AForge.Video;
using AForge.Video.DirectShow;

namespace DorsaVo.BaseCom.Control
{
    public partial class UsbCamera3 : UserControl
    {
        /// <summary>
        /// Height-to-width ratio, so the player width is height / 0.75 (4:3).
        /// </summary>
        double hwrate = 0.75;
        /// <summary>
        /// Fraction of the player width that fits inside the control; 1.00 when it fits fully.
        /// </summary>
        double picwcent = 1.00;

        public UsbCamera3()
        {
            InitializeComponent();

            ReSizePan();
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            ReSizePan();
        }

        private void ReSizePan()
        {
            int w = this.Width;
            int h = this.Height;
            // Example: height 170 gives w2 226; with width 245, x is 9 and picwcent stays 1; with
            // width 200, x is -13 and picwcent is about 0.885.
            int w2 = (int)(h / hwrate);
            panel1.Width = w2;
            int x = (w - w2) / 2;
            int y = 0;
            panel1.Location = new System.Drawing.Point(x, y);
            if (x >= 0)
            {
                picwcent = 1.00;
            }
            else
            {
                picwcent = (double)w / w2;
            }
        }

        private void OpenVideoSource(IVideoSource source)
        {
            // close previous one
            CloseCurrentVideoSource();
            // open new source
            panel1.VideoSource = source;
            panel1.Start();
        }

        // Close current video source, if it is started
        private void CloseCurrentVideoSource()
        {
            if (panel1.VideoSource != null)
            {
                panel1.SignalToStop();
                // Waits up to about one second, in 100 ms steps, for the player to stop by itself.
                for (int i = 0; i < 10; i++)
                {
                    if (!panel1.IsRunning)
                        break;
                    System.Threading.Thread.Sleep(100);
                }

                // Forces a stop if the graceful stop did not finish in time.
                if (panel1.IsRunning)
                    panel1.Stop();
            }
        }

        public bool OpenSB()
        {
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            for (int i = 0; i < videoDevices.Count; i++)
            {
                if (videoDevices[i].Name.Trim() == "") continue;
                VideoCaptureDevice videoSource = new VideoCaptureDevice(videoDevices[i].MonikerString);
                // OpenVideoSource closes the source opened for an earlier device first, so at most
                // one device runs.
                OpenVideoSource(videoSource);
                Thread.Sleep(100);
                // Returns true for the first device still running after 100 ms; false if none is.
                if (panel1.IsRunning)
                {
                    return true;
                }
            }
            return false;
        }

        public void CloseSB()
        {
            CloseCurrentVideoSource();
        }
        /// <summary>
        /// 1 底图 2 按比例缩放 3 非比例缩放
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public System.Drawing.Image GetPicture(int type)
        {
            if (panel1.IsRunning)
            {
                System.Drawing.Image bmap = panel1.GetCurrentVideoFrame();
                if (type == 1) { return bmap; }
                if (bmap == null) { return bmap; }
                // Type 1 returns the raw frame; type 2 returns it uncropped when all of it is
                // visible.
                if (picwcent >= 1 && type == 2) { return bmap; }

                int w1 = bmap.Width;
                // Example: a 640-wide frame with picwcent 0.885 keeps 566 columns, starting at
                // column 37.
                int w2 = (int)(w1 * picwcent);
                int h2 = bmap.Height;
                try
                {
                    Bitmap img1 = new Bitmap(w2, h2);
                    Graphics g2 = Graphics.FromImage(img1);
                    g2.DrawImage(bmap, 0, 0, new System.Drawing.Rectangle((w1 - w2) / 2, 0, w2, h2), System.Drawing.GraphicsUnit.Pixel);
                    g2.Dispose();
                    bmap.Dispose();
                    if (type == 2) { return img1; }
                    else
                    {
                        bmap = img1;
                        // Type 3 stretches the cropped image to the control's size.
                        img1 = new Bitmap(bmap, this.Width, this.Height);
                        bmap.Dispose();
                        return img1;
                    }
                }
                catch
                {
                    return bmap;
                }
            }
            else
                return null;
        }
        protected override void OnHandleDestroyed(EventArgs e)
        {
            try
            {
                // Stops the camera before the handle goes away, ignoring any error.
                CloseSB();
            }
            catch { }
            base.OnHandleDestroyed(e);
        }
    }
}
