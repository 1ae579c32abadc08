/*
 * Takes one on-site photo. The constructor gets its camera from the virtual CreateCamera;
 * OpenCamera and TakePicture cast camera to the same type, so a subclass must override all three
 * together. OnShown opens the camera. OK takes a picture, stamps it with the date and time, saves
 * it as a local file and sets data to a new record holding only that file's key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    /// <summary>
    /// 现场拍照：takes the on-site photo from the video camera (UsbCamera3); OK saves it as a
    /// local file and sets data, Cancel leaves data null.
    /// </summary>
    public class GetSfzPhoto : Form
    {
        public BaseDataModel data;
        private Button btnOK;
        private Button btnCancle;
        /// <summary>
        /// Typed as Control so that subclasses can supply another camera class through
        /// CreateCamera.
        /// </summary>
        protected Control camera;

        public GetSfzPhoto()
        {
            // This virtual call runs from the base constructor, so an override executes before the
            // subclass's own constructor body and cannot depend on fields that constructor sets.
            this.camera = this.CreateCamera();
            this.btnOK = new Button();
            this.btnCancle = new Button();
            this.camera.Location = new Point(12, 12);
            this.camera.Name = "camera";
            this.camera.Size = new Size(240, 180);
            this.btnOK.Location = new Point(52, 205);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "确 定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancle.Location = new Point(137, 205);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new Size(75, 23);
            this.btnCancle.Text = "取 消";
            this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
            this.ClientSize = new Size(264, 240);
            this.Controls.Add(this.camera);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "GetSfzPhoto";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "现场拍照";
        }

        protected virtual Control CreateCamera()
        {
            return new DorsaVo.BaseCom.Control.UsbCamera3();
        }

        /// <summary>
        /// The cast only works while CreateCamera returns a UsbCamera3; otherwise it throws
        /// InvalidCastException.
        /// </summary>
        protected virtual bool OpenCamera()
        {
            return ((DorsaVo.BaseCom.Control.UsbCamera3)camera).OpenSB();
        }

        protected virtual Image TakePicture()
        {
            return ((DorsaVo.BaseCom.Control.UsbCamera3)camera).GetPicture(3);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The bool result is ignored, so a camera that fails to open shows up only when OK
            // finds no picture.
            this.OpenCamera();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A null picture shows a message and leaves the dialog open; data keeps its previous
            // value.
            Image img = this.TakePicture();
            if (img == null)
            {
                MessageBox.Show("未获取到拍照信息");
                return;
            }
            FileTools.ImageWaterMarkDateTime(img);//图象加水印
            byte[] photobuffer = FileTools.ConvertImageToBuffer(img);
            img.Dispose();
            // A fresh record on every successful OK, carrying just photo_local_id.
            this.data = new BaseDataModel();
            this.data.SetColumnValue("photo_local_id", UploadUtil.SaveLocalFile(photobuffer));
            this.Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
