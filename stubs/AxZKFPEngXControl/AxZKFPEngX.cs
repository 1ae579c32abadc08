// Stand-in for the ZK fingerprint sensor's ActiveX control (AxZKFPEngXControl.AxZKFPEngX). Mono
// cannot host ActiveX, so this is a plain Control. The sensor is finger.bmp in the device folder
// (SELTALIO_DEVICES): the file appearing is a press, going away a lift. A template is the image
// reduced to 16x16 gray levels, so the same image always matches itself and another does not.
// Only the members this project calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxZKFPEngXControl
{
    public class IZKFPEngXEvents_OnImageReceivedEvent
    {
        public bool aImageValid;
        public IZKFPEngXEvents_OnImageReceivedEvent(bool aImageValid) { this.aImageValid = aImageValid; }
    }

    public class IZKFPEngXEvents_OnFeatureInfoEvent
    {
        public int aQuality;
        public IZKFPEngXEvents_OnFeatureInfoEvent(int aQuality) { this.aQuality = aQuality; }
    }

    public class IZKFPEngXEvents_OnEnrollEvent
    {
        public bool actionResult;
        public object aTemplate;
        public IZKFPEngXEvents_OnEnrollEvent(bool actionResult, object aTemplate) { this.actionResult = actionResult; this.aTemplate = aTemplate; }
    }

    public class IZKFPEngXEvents_OnCaptureEvent
    {
        public bool actionResult;
        public object aTemplate;
        public IZKFPEngXEvents_OnCaptureEvent(bool actionResult, object aTemplate) { this.actionResult = actionResult; this.aTemplate = aTemplate; }
    }

    public delegate void IZKFPEngXEvents_OnImageReceivedEventHandler(object sender, IZKFPEngXEvents_OnImageReceivedEvent e);
    public delegate void IZKFPEngXEvents_OnFeatureInfoEventHandler(object sender, IZKFPEngXEvents_OnFeatureInfoEvent e);
    public delegate void IZKFPEngXEvents_OnEnrollEventHandler(object sender, IZKFPEngXEvents_OnEnrollEvent e);
    public delegate void IZKFPEngXEvents_OnCaptureEventHandler(object sender, IZKFPEngXEvents_OnCaptureEvent e);

    public class AxZKFPEngX : Control, ISupportInitialize
    {
        /// <summary>Presses an enrolment takes.</summary>
        private const int EnrollCount = 3;
        private readonly Timer poll = new Timer { Interval = 100 };
        private readonly List<byte[]> enrollPresses = new List<byte[]>();
        private bool pressed;
        private bool enrolling;
        private byte[] enrolledTemplate = new byte[0];
        private Image lastImage;

        public event IZKFPEngXEvents_OnImageReceivedEventHandler OnImageReceived;
        public event IZKFPEngXEvents_OnFeatureInfoEventHandler OnFeatureInfo;
        public event IZKFPEngXEvents_OnEnrollEventHandler OnEnroll;
        public event IZKFPEngXEvents_OnCaptureEventHandler OnCapture;

        public AxZKFPEngX()
        {
            poll.Tick += (s, e) => Poll();
        }

        /// <summary>The control's saved state; nothing is kept, so null is fine.</summary>
        public AxHost.State OcxState { get; set; }

        /// <summary>Presses still needed by the running enrolment.</summary>
        public int EnrollIndex { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }

        public int CreateFPCacheDB() { return 1; }

        /// <summary>0 when the sensor is there (the device folder is set), 1 otherwise.</summary>
        public int InitEngine()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SELTALIO_DEVICES")))
                return 1;
            pressed = File.Exists(FingerPath());
            poll.Start();
            return 0;
        }

        public void EndEngine()
        {
            poll.Stop();
            enrolling = false;
        }

        public void BeginEnroll()
        {
            FlushFPImages();
            enrolling = true;
            EnrollIndex = EnrollCount;
        }

        public void FlushFPImages() { enrollPresses.Clear(); }

        /// <summary>The template of the last enrolment, empty when it failed.</summary>
        public object GetTemplate() { return enrolledTemplate; }

        public void SaveBitmap(string fileName)
        {
            if (lastImage != null)
                lastImage.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);
        }

        public bool VerFinger(ref object regTemplate, object verTemplate, bool doLearning, ref bool regChanged)
        {
            regChanged = false;
            return Matches(regTemplate as byte[], verTemplate as byte[]);
        }

        private static string FingerPath()
        {
            return Path.Combine(Environment.GetEnvironmentVariable("SELTALIO_DEVICES") ?? "", "finger.bmp");
        }

        private void Poll()
        {
            string path = FingerPath();
            if (!File.Exists(path))
            {
                pressed = false;
                return;
            }
            if (pressed)
                return;
            Image image;
            try
            {
                image = Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch (Exception)
            {
                return; // still being written: the next tick reads it
            }
            pressed = true;
            Press(image);
        }

        private void Press(Image image)
        {
            if (lastImage != null)
                lastImage.Dispose();
            lastImage = image;
            byte[] template = TemplateOf(image);
            if (OnImageReceived != null)
                OnImageReceived(this, new IZKFPEngXEvents_OnImageReceivedEvent(true));
            if (OnFeatureInfo != null)
                OnFeatureInfo(this, new IZKFPEngXEvents_OnFeatureInfoEvent(0));
            if (!enrolling)
            {
                if (OnCapture != null)
                    OnCapture(this, new IZKFPEngXEvents_OnCaptureEvent(true, template));
                return;
            }
            enrollPresses.Add(template);
            EnrollIndex--;
            if (EnrollIndex > 0)
                return;
            enrolling = false;
            bool same = enrollPresses.TrueForAll(t => Matches(enrollPresses[0], t));
            enrolledTemplate = same ? enrollPresses[0] : new byte[0];
            if (OnEnroll != null)
                OnEnroll(this, new IZKFPEngXEvents_OnEnrollEvent(same, enrolledTemplate));
        }

        /// <summary>The image reduced to 16x16 gray levels, one byte each.</summary>
        internal static byte[] TemplateOf(Image image)
        {
            byte[] template = new byte[256];
            using (Bitmap small = new Bitmap(image, 16, 16))
                for (int i = 0; i < template.Length; i++)
                {
                    Color c = small.GetPixel(i % 16, i / 16);
                    template[i] = (byte)((c.R * 299 + c.G * 587 + c.B * 114) / 1000);
                }
            return template;
        }

        /// <summary>Two templates match when their gray levels differ by under 10 on average.</summary>
        internal static bool Matches(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length != b.Length || a.Length == 0)
                return false;
            long diff = 0;
            for (int i = 0; i < a.Length; i++)
                diff += Math.Abs(a[i] - b[i]);
            return diff < 10L * a.Length;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                poll.Dispose();
            base.Dispose(disposing);
        }
    }
}
