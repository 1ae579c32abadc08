/*
 * Reuses GetZW's fingerprint dialog and adds a UsbCamera2 beside it, built in code at the same
 * position GetKsZW uses. OnShown opens the camera after the base form has shown. The AddValues
 * override puts the watermarked identity photo's local key into the record, or returns false after
 * a message when no picture is taken.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;

namespace SELTALIO.Win
{
    /// <summary>
    /// 考试采集指纹 with the capture-window camera (UsbCamera2): GetKsZW's fingerprint and
    /// identity photo, the same fields in data.
    /// </summary>
    public class GetKsZW2 : GetZW
    {
        private DorsaVo.BaseCom.Control.UsbCamera2 usbCamera21;

        public GetKsZW2()
        {
            this.usbCamera21 = new DorsaVo.BaseCom.Control.UsbCamera2();
            this.usbCamera21.Location = new Point(269, 21);
            this.usbCamera21.Name = "usbCamera21";
            this.usbCamera21.Size = new Size(240, 180);
            this.Controls.Add(this.usbCamera21);
            this.Name = "GetKsZW2";
            this.Text = "采集考试指纹";
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // base.OnShown runs first, so the base form's own startup happens before the camera is
            // opened.
            usbCamera21.OpenSB();
        }

        /// <summary>
        /// The record gains only sf_photo_local_id here; the fingerprint fields come from the
        /// values passed in.
        /// </summary>
        protected override bool AddValues(BaseDataModel vals)
        {
            Image img = usbCamera21.GetPicture(3);
            if (img == null)
            {
                MessageBox.Show("未获取到身份拍照信息");
                return false;
            }
            FileTools.ImageWaterMarkDateTime(img);//图象加水印
            byte[] photobuffer = FileTools.ConvertImageToBuffer(img);
            // The image is disposed once its bytes are in photobuffer, and only the buffer is
            // saved.
            img.Dispose();
            vals.SetColumnValue("sf_photo_local_id", UploadUtil.SaveLocalFile(photobuffer));
            return true;
        }
    }
}
