// Stand-in for the signature pad's ActiveX control (AxHWPenSignLib.AxHWPenSign). Mono cannot host
// ActiveX, so this is a plain Control: the signature is drawn on it with the mouse. The pad is
// there when the device folder (SELTALIO_DEVICES) is set. Only the members this project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace AxHWPenSignLib
{
    public class AxHWPenSign : Control, ISupportInitialize
    {
        private Bitmap canvas;
        private Point last;
        private bool drawing;
        private bool drawn;
        private float penWidth = 1;
        private bool initialized;

        public AxHWPenSign()
        {
            BackColor = Color.White;
            DoubleBuffered = true;
        }

        /// <summary>The control's saved state; nothing is kept, so null is fine.</summary>
        public AxHost.State OcxState { get; set; }

        public void BeginInit() { }
        public void EndInit() { }

        public void HWSetExtWndHandle(int hWnd) { }

        /// <summary>0 when the pad is ready, -1 when no pad is found.</summary>
        public int HWInitialize()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SELTALIO_DEVICES")))
                return -1;
            initialized = true;
            HWClearPenSign();
            return 0;
        }

        public void HWSetPenWidth(int width) { penWidth = width; }

        public void HWFinalize() { initialized = false; }

        public void HWClearPenSign()
        {
            if (canvas != null)
                canvas.Dispose();
            canvas = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            using (Graphics g = Graphics.FromImage(canvas))
                g.Clear(Color.White);
            drawn = false;
            Invalidate();
        }

        /// <summary>What was drawn, as a PNG in Base64; empty when nothing was drawn.</summary>
        public string HWGetBase64Stream(int format)
        {
            if (!drawn)
                return "";
            using (MemoryStream ms = new MemoryStream())
            {
                canvas.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            drawing = initialized && e.Button == MouseButtons.Left;
            last = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!drawing)
                return;
            using (Graphics g = Graphics.FromImage(canvas))
            using (Pen pen = new Pen(Color.Black, penWidth))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawLine(pen, last, e.Location);
            }
            last = e.Location;
            drawn = true;
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            drawing = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (canvas != null)
                e.Graphics.DrawImage(canvas, 0, 0);
        }
    }
}
