/*
 * A user control that shows a camera preview in a panel kept at a fixed height-to-width ratio and
 * centered horizontally, and returns captured frames that are either untouched, cropped to the
 * visible part, or cropped and scaled to the control size. ReSizePan runs at construction and on
 * every size change, setting the panel's width and position and the picwcent fraction that
 * GetPicture later reads. OpenSB creates the camera on first use from the panel's handle and size,
 * and CloseSB or handle destruction stops it.
 */
using System;
using System.Drawing;
using AForge.Video;
using System.Windows.Forms;

namespace DorsaVo.BaseCom.Control {
    public partial class UsbCamera2 : UserControl{
        
        public UsbCamera2() {
            InitializeComponent();
            ReSizePan();
        }

        private double hwrate = 0.75;//高宽比
        private double picwcent = 1.000;//图片裁切比例：1没有裁切，<1要裁切

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            ReSizePan();
        }
        private void ReSizePan() {
            int w = this.Width;
            int h = this.Height;
            // Panel width comes from the control height: a height of 170 gives 170 / 0.75 = 226.
            int w1 = (int)(h / hwrate);
            panel1.Width = w1;
            //re location
            int xx = (w - w1) / 2;
            int yy = 0;
            panel1.Location = new Point(xx, yy);
            if (xx >= 0) {
                picwcent = 1.000;
            }
            else {
                // A negative offset means the panel overflows the control. For example, width 200
                // and height 180 give w1 = 240, so 200 / 240 ≈ 0.833 of the frame's width is
                // visible.
                picwcent = (double)w / w1;
            }
        }


        //基本
        public bool OpenSB() {
            if (null == camera) {
                camera = new AvicapCamera(panel1.Handle, 0, 0, panel1.Width, panel1.Height);
            }

            // If no device is found, the camera is stopped and SetCamera is called once before the
            // check is repeated.
            if (false == camera.IsExistDevice) {
                camera.Stop();
                camera.SetCamera();
            }

            if (false == camera.IsExistDevice) {
                return false;
            }

            if (camera.IsDevicePlaying) {
                camera.Stop();
            }

            camera.Start();

            return camera.IsDevicePlaying;

        }
        public void CloseSB() {
            if (null == camera)
                return;
            camera.Stop();
        }
        //获取图片类型type=1 原图片;2 裁切;3 和显示同比例
        public Image GetPicture(int type) {
            if (null == camera)
                return null;
            Image src = camera.GetPicture();
            if (type == 1)
                return src;
            if (null == src)
                return src;
            // Type 3 skips this return, so the frame is still rescaled to the control even when
            // there is no crop.
            if (picwcent >= 1.000 && type==2)
                return src;
            int oriw = src.Width;
            int neww = (int)(oriw * picwcent);
            int higher = src.Height;

            try {
                Bitmap bu = new Bitmap(neww, higher);
                Graphics d = Graphics.FromImage(bu);
                // The crop is centered: with oriw 640 and picwcent 0.833, neww is 533 and the
                // source starts at x = 53.
                d.DrawImage(src, 0, 0, new Rectangle((oriw - neww) / 2, 0, neww, higher), GraphicsUnit.Pixel);
                d.Dispose();
                src.Dispose();
                if (type == 2)
                    return bu;
                src = bu;
                bu = new Bitmap(src, this.Width, this.Height);
                src.Dispose();
                return bu;
            }
            catch {
                return src;
            }
        }

        //video
        private AvicapCamera camera;

        protected override void OnHandleDestroyed(EventArgs e) {
            // Any exception from Stop is swallowed, so base.OnHandleDestroyed still runs.
            try {
                if (camera!= null) {
                    camera.Stop();
                }
            }
            catch {
            }
            base.OnHandleDestroyed(e);
        }
    }
}
