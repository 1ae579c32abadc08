// Stand-in for the document camera's ActiveX control (AxDOCCAMERAOCXLib.AxDoccameraOcx). Mono
// cannot host ActiveX, so this is a plain Control that plays the camera/ frames of the device
// folder through the video library stand-in and hands out the current frame as Base64. Only the
// members this project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using AForge.Controls;
using AForge.Video.DirectShow;

namespace AxDOCCAMERAOCXLib
{
    public class AxDoccameraOcx : Control, ISupportInitialize
    {
        private readonly VideoSourcePlayer player = new VideoSourcePlayer { Dock = DockStyle.Fill };

        public AxDoccameraOcx()
        {
            Controls.Add(player);
        }

        /// <summary>The control's saved state; nothing is kept, so null is fine.</summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Starts the camera with the given index; false when there is none.</summary>
        public bool bStartPlay2(int index)
        {
            FilterInfoCollection cameras = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (index < 0 || index >= cameras.Count)
                return false;
            player.VideoSource = new VideoCaptureDevice(cameras[index].MonikerString);
            player.Start();
            return true;
        }

        public bool bStopPlay()
        {
            if (player.IsRunning)
                player.Stop();
            return true;
        }

        /// <summary>The current frame as a JPEG in Base64, or empty before the first frame.</summary>
        public string sGetBase64()
        {
            using (Bitmap frame = player.GetCurrentVideoFrame())
            {
                if (frame == null)
                    return "";
                using (MemoryStream ms = new MemoryStream())
                {
                    frame.Save(ms, ImageFormat.Jpeg);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }
    }
}
