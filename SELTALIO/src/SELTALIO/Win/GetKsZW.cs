/*
 * Collects an exam fingerprint and an identity photo in one dialog. OnLoad replaces the designer's
 * placeholder reader with the reader type picked by zwtype, so callers must set zwtype before the
 * form loads. OnShown then opens both the reader and the camera. OK reads the reader's values,
 * stores the fingerprint image and a watermarked camera photo as local files, writes their keys
 * into the record and only then sets data.
 */
using System;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    /// <summary>
    /// 考试采集指紋
    /// </summary>
    public class GetKsZW:System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only after a successful OK; it stays null after Cancel.
        /// </summary>
        public BaseDataModel data;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancle;
        private DorsaVo.BaseCom.Control.UsbCamera3 usbCamera21;
        private DorsaVo.BaseCom.Control.ZhiWenYi_Base zhiWenYi_Base1;
        /// <summary>
        /// Read in OnLoad: "02", "03" and "04" pick specific readers, and anything else, including
        /// empty, uses ZhiWenYi_ZK.
        /// </summary>
        public string zwtype = "";
        public GetKsZW()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Each branch yields a subclass of ZhiWenYi_Base, so control is never null after the
            // chain.
            DorsaVo.BaseCom.Control.ZhiWenYi_Base control = null;
            if (zwtype == "02")
            {
                control = new DorsaVo.BaseCom.Control.ZhiWenYi_Andr();
            }
            else if (zwtype == "03")
            {
                control = new DorsaVo.BaseCom.Control.ZhiWenYi_DC500UA();
            }
            else if (zwtype == "04")
            {
                control = new DorsaVo.BaseCom.Control.ZhiWenYi_LangChao();
            }
            else
            {
                control = new DorsaVo.BaseCom.Control.ZhiWenYi_ZK();
            }
            // Only Location is carried over from the placeholder; the replacement keeps its own
            // size.
            control.Location = zhiWenYi_Base1.Location;
            // The placeholder is taken out before the new reader is added, so exactly one reader
            // sits in Controls.
            this.Controls.Remove(zhiWenYi_Base1);
            // The as-cast always succeeds here, because control already has the base type.
            zhiWenYi_Base1 = control as DorsaVo.BaseCom.Control.ZhiWenYi_Base;
            this.Controls.Add(zhiWenYi_Base1);
            // The swap is done before base.OnLoad, so Load handlers and OnShown already see the
            // chosen reader.
            base.OnLoad(e);
        }
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Both devices are opened only after the form is visible.
            zhiWenYi_Base1.OpenSB();
            usbCamera21.OpenSB();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // A null result means nothing was captured; the return keeps the dialog open and data
            // unchanged.
            BaseDataModel vals = zhiWenYi_Base1.GetValues();
            if (vals == null)
            {
                System.Windows.Forms.MessageBox.Show("未录制指纹信息");
                return;
            }
            // The identity photo is requested only when OK is pressed.
            var img = usbCamera21.GetPicture(3);
            if (img == null)
            {
                System.Windows.Forms.MessageBox.Show("未获取到身份拍照信息");
                return;
            }
            //采集指纹
            byte[] _zwbuf = (byte[])vals["zw"];
            byte[] _zwimgbuf = (byte[])vals["photo"];
            // SaveLocalFile returns the key under which the bytes were stored, and that key is
            // what goes into the record.
            var zwimgkey = UploadUtil.SaveLocalFile(_zwimgbuf);

            // The raw fingerprint image leaves the record and only its local file key remains; the
            // template is stored as Base64.
            vals.RemoveColumn("photo");
            vals.SetColumnValue("zw", FileTools.ConvertToBase64Str(_zwbuf));
            vals.SetColumnValue("photo_local_id", zwimgkey);

            //采集人像
            FileTools.ImageWaterMarkDateTime(img);//图象加水印
            // The buffer is made before the image is disposed; after this point only photobuffor
            // holds the photo.
            var photobuffor = FileTools.ConvertImageToBuffer(img);
            img.Dispose();

            var key = UploadUtil.SaveLocalFile(photobuffor);//保存到本地

            vals.SetColumnValue("sf_photo_local_id", key);
            // data is assigned only on this path, so every earlier return, and Cancel, leaves it
            // null.
            data = vals;
            Close();
        }
        private void btnCancle_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancle = new System.Windows.Forms.Button();
            this.usbCamera21 = new DorsaVo.BaseCom.Control.UsbCamera3();
            this.zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_Base();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(165, 217);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确 定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancle
            // 
            this.btnCancle.Location = new System.Drawing.Point(266, 217);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 5;
            this.btnCancle.Text = "取 消";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // usbCamera21
            // 
            this.usbCamera21.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.usbCamera21.Location = new System.Drawing.Point(269, 21);
            this.usbCamera21.Name = "usbCamera21";
            this.usbCamera21.Size = new System.Drawing.Size(240, 180);
            this.usbCamera21.TabIndex = 7;
            // 
            // zhiWenYi_Base1
            // 
            this.zhiWenYi_Base1.IsExitsZWY = false;
            this.zhiWenYi_Base1.Location = new System.Drawing.Point(12, 14);
            this.zhiWenYi_Base1.Name = "zhiWenYi_Base1";
            this.zhiWenYi_Base1.SBNum = "";
            this.zhiWenYi_Base1.Size = new System.Drawing.Size(239, 187);
            this.zhiWenYi_Base1.TabIndex = 8;
            this.zhiWenYi_Base1.ZwBuffer = null;
            this.zhiWenYi_Base1.ZwPhotoImg = null;
            // 
            // GetKsZW
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 262);
            this.Controls.Add(this.zhiWenYi_Base1);
            this.Controls.Add(this.usbCamera21);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GetKsZW";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "采集考试指纹";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
