// Stand-in for the video library's player control (AForge.Controls.VideoSourcePlayer): shows the
// frames of its video source, raises NewFrame with each, and hands out the current one.
using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        public delegate void NewFrameHandler(object sender, ref Bitmap image);

        private IVideoSource videoSource;
        private Bitmap currentFrame;
        private readonly object sync = new object();

        /// <summary>Raised on the video thread with each frame before it is shown.</summary>
        public event NewFrameHandler NewFrame;

        public VideoSourcePlayer()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public IVideoSource VideoSource
        {
            get { return videoSource; }
            set
            {
                if (videoSource != null)
                    videoSource.NewFrame -= OnSourceFrame;
                lock (sync)
                {
                    if (currentFrame != null)
                        currentFrame.Dispose();
                    currentFrame = null;
                }
                videoSource = value;
                if (videoSource != null)
                    videoSource.NewFrame += OnSourceFrame;
                Invalidate();
            }
        }

        public bool IsRunning { get { return videoSource != null && videoSource.IsRunning; } }

        public void Start() { if (videoSource != null) videoSource.Start(); }
        public void SignalToStop() { if (videoSource != null) videoSource.SignalToStop(); }
        public void WaitForStop() { if (videoSource != null) videoSource.WaitForStop(); }
        public void Stop() { if (videoSource != null) videoSource.Stop(); }

        /// <summary>A copy of the frame shown now, or null before the first one.</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (sync)
                return currentFrame == null ? null : new Bitmap(currentFrame);
        }

        private void OnSourceFrame(object sender, NewFrameEventArgs eventArgs)
        {
            Bitmap frame = eventArgs.Frame;
            NewFrameHandler handler = NewFrame;
            if (handler != null)
                handler(this, ref frame);
            lock (sync)
            {
                if (currentFrame != null)
                    currentFrame.Dispose();
                currentFrame = frame;
            }
            if (IsHandleCreated)
                BeginInvoke(new Action(Invalidate));
        }

        /// <summary>
        /// Draws only the frame, stretched over the whole control, and draws nothing while no frame
        /// has come. The library's control also draws a border and shows a text such as Not
        /// connected when it has no video source.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (sync)
            {
                if (currentFrame != null)
                    e.Graphics.DrawImage(currentFrame, ClientRectangle);
            }
        }
    }
}
