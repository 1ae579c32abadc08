// Stand-in for the video library's capture side (AForge.Video, AForge.Video.DirectShow): no
// camera driver exists here, so the one capture device plays the frames in the device folder's
// camera/ (SELTALIO_DEVICES), in name order, in a loop. Only the members this project calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
        public Bitmap Frame { get; private set; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    /// <summary>A source of frames: raises NewFrame with each frame while it runs.</summary>
    public interface IVideoSource
    {
        event NewFrameEventHandler NewFrame;
        bool IsRunning { get; }
        void Start();
        void SignalToStop();
        void WaitForStop();
        void Stop();
    }
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString) { Name = name; MonikerString = monikerString; }
        public string Name { get; private set; }
        public string MonikerString { get; private set; }
    }

    /// <summary>The capture devices: one, named after camera/, when it holds frames.</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
            string folder = CameraFolder();
            if (category == FilterCategory.VideoInputDevice && Frames(folder).Length > 0)
                Add(new FilterInfo("Camera (device folder)", folder));
        }

        internal static string CameraFolder()
        {
            string devices = Environment.GetEnvironmentVariable("SELTALIO_DEVICES");
            return string.IsNullOrEmpty(devices) ? null : Path.Combine(devices, "camera");
        }

        internal static string[] Frames(string folder)
        {
            if (folder == null || !Directory.Exists(folder))
                return new string[0];
            string[] kinds = { ".jpg", ".jpeg", ".png", ".bmp" };
            return Directory.GetFiles(folder).Where(f => kinds.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }
    }

    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize) { FrameSize = frameSize; }
        public Size FrameSize { get; private set; }
    }

    /// <summary>
    /// Plays the frames of its folder on a thread of its own, about ten a second, raising
    /// NewFrame with a new Bitmap each time (the handler may keep it).
    /// </summary>
    public class VideoCaptureDevice : IVideoSource
    {
        private readonly string folder;
        private Thread thread;
        private volatile bool stopping;

        public event NewFrameEventHandler NewFrame;

        public VideoCaptureDevice(string deviceMoniker)
        {
            folder = deviceMoniker;
            string[] frames = FilterInfoCollection.Frames(folder);
            if (frames.Length > 0)
            {
                using (Image first = Image.FromFile(frames[0]))
                    VideoResolution = new VideoCapabilities(first.Size);
                VideoCapabilities = new[] { VideoResolution };
            }
            else
                VideoCapabilities = new VideoCapabilities[0];
        }

        public VideoCapabilities[] VideoCapabilities { get; private set; }
        public VideoCapabilities VideoResolution { get; set; }

        public bool IsRunning { get { return thread != null && thread.IsAlive; } }

        public void Start()
        {
            if (IsRunning)
                return;
            stopping = false;
            thread = new Thread(Play) { IsBackground = true, Name = "camera stand-in" };
            thread.Start();
        }

        private void Play()
        {
            for (int i = 0; !stopping; i++)
            {
                string[] frames = FilterInfoCollection.Frames(folder);
                if (frames.Length == 0)
                    return;
                Bitmap frame;
                using (Image image = Image.FromFile(frames[i % frames.Length]))
                    frame = new Bitmap(image);
                NewFrameEventHandler handler = NewFrame;
                if (handler != null)
                    handler(this, new NewFrameEventArgs(frame));
                Thread.Sleep(100);
            }
        }

        public void SignalToStop() { stopping = true; }

        public void WaitForStop()
        {
            if (thread != null)
                thread.Join();
            thread = null;
        }

        public void Stop()
        {
            SignalToStop();
            WaitForStop();
        }
    }
}
