/*
 * Runs a dialog that collects an exam fingerprint together with a camera face photo and its face
 * feature data, and packs them into a BaseDataModel. On load it replaces the placeholder
 * fingerprint control with a device-specific one chosen by zwtype. On show it opens that device,
 * starts the camera preview and initialises FaceFeatureCom. The face button starts one background
 * loop that grabs camera frames until a feature is extracted, handing the image and feature to the
 * UI thread. OK requires both captures, saves the images locally and fills data before closing.
 */
using DorsaVo.BaseCom;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    /// <summary>
    /// 考试采集指紋，比之前的多了摄像头拍摄人脸和识人图像
    /// </summary>
    public class GetKsZW3 : Form
    {
        /// <summary>
        /// Read by the caller after the dialog closes; only btnOK_Click assigns it, so it stays
        /// null after cancel or any other close.
        /// </summary>
        public BaseDataModel data;
        private IContainer components;
        private Button btnOK;
        private Button btnCancle;
        private DorsaVo.BaseCom.Control.ZhiWenYi_Base zhiWenYi_Base1;
        /// <summary>
        /// Must be set before the form loads: "02", "03" and "04" select specific controls, and any
        /// other value, including empty, selects the ZK control.
        /// </summary>
        public string zwtype = "";
        private AxDOCCAMERAOCXLib.AxDoccameraOcx axDoccameraOcx1;
        private Label label1;
        private Button btnRegetFace;
        private Label label2;
        private PictureBox pbFacePhoto;
        private Label labFaceMsg;
        private Thread thrDoGetFace;//获取脸数据线程
        /// <summary>
        /// Set true only on the UI thread after a feature is found; the face button resets it so
        /// the loop captures again.
        /// </summary>
        bool _isgetface = false;//是否获取到脸数据

        /// <summary>
        /// Feature bytes from FaceFeatureCom.GetFaceFeature, stored base64-encoded under face_data
        /// on OK.
        /// </summary>
        public byte[] _Face_Buffer;

        /// <summary>
        /// An override to allow additional cleanup when the control is no longer needed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor.
        /// The Forms designer might not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GetKsZW3));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancle = new System.Windows.Forms.Button();
            this.zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_Base();
            this.axDoccameraOcx1 = new AxDOCCAMERAOCXLib.AxDoccameraOcx();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRegetFace = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.pbFacePhoto = new System.Windows.Forms.PictureBox();
            this.labFaceMsg = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.axDoccameraOcx1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFacePhoto)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(255, 222);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确 定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancle
            // 
            this.btnCancle.Location = new System.Drawing.Point(338, 222);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 5;
            this.btnCancle.Text = "取 消";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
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
            // axDoccameraOcx1
            // 
            this.axDoccameraOcx1.Enabled = true;
            this.axDoccameraOcx1.Location = new System.Drawing.Point(260, 25);
            this.axDoccameraOcx1.Name = "axDoccameraOcx1";
            this.axDoccameraOcx1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axDoccameraOcx1.OcxState")));
            this.axDoccameraOcx1.Size = new System.Drawing.Size(228, 171);
            this.axDoccameraOcx1.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(258, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(233, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "请正面摄像头，本照片将作为人脸识别应用";
            // 
            // btnRegetFace
            // 
            this.btnRegetFace.Location = new System.Drawing.Point(52, 222);
            this.btnRegetFace.Name = "btnRegetFace";
            this.btnRegetFace.Size = new System.Drawing.Size(118, 23);
            this.btnRegetFace.TabIndex = 11;
            this.btnRegetFace.Text = "采集人脸图像";
            this.btnRegetFace.UseVisualStyleBackColor = true;
            this.btnRegetFace.Click += new System.EventHandler(this.btnRegetFace_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Red;
            this.label2.Location = new System.Drawing.Point(255, 204);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(197, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "人脸识别图片拍的不好会影响识别率";
            // 
            // pbFacePhoto
            // 
            this.pbFacePhoto.Location = new System.Drawing.Point(260, 25);
            this.pbFacePhoto.Name = "pbFacePhoto";
            this.pbFacePhoto.Size = new System.Drawing.Size(228, 171);
            this.pbFacePhoto.TabIndex = 13;
            this.pbFacePhoto.TabStop = false;
            this.pbFacePhoto.Visible = false;
            // 
            // labFaceMsg
            // 
            this.labFaceMsg.AutoSize = true;
            this.labFaceMsg.ForeColor = System.Drawing.Color.Blue;
            this.labFaceMsg.Location = new System.Drawing.Point(54, 204);
            this.labFaceMsg.Name = "labFaceMsg";
            this.labFaceMsg.Size = new System.Drawing.Size(125, 12);
            this.labFaceMsg.TabIndex = 14;
            this.labFaceMsg.Text = "点击按钮采集人脸信息";
            // 
            // GetKsZW3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 262);
            this.Controls.Add(this.labFaceMsg);
            this.Controls.Add(this.pbFacePhoto);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnRegetFace);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.zhiWenYi_Base1);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.axDoccameraOcx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "GetKsZW3";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "采集考试指纹";
            ((System.ComponentModel.ISupportInitialize)(this.axDoccameraOcx1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFacePhoto)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public GetKsZW3()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            Control control = null;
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
            // The new control takes the placeholder's position, and the placeholder is removed so
            // only one fingerprint control stays on the form.
            control.Location = zhiWenYi_Base1.Location;
            this.Controls.Remove(zhiWenYi_Base1);
            zhiWenYi_Base1 = control as DorsaVo.BaseCom.Control.ZhiWenYi_Base;
            this.Controls.Add(zhiWenYi_Base1);
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after the base OnShown, so the device and camera start only once the replaced
            // control is on screen.
            zhiWenYi_Base1.OpenSB();
            bool Isview = axDoccameraOcx1.bStartPlay2(0);
            if (!Isview)
            {
                MessageBox.Show("无视频");
            }
            try
            {
                FaceFeatureCom.Init();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                // If face initialisation throws, the dialog closes without producing data.
                this.Close();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                // The thread stays null until the face button is pressed; the empty catch also
                // covers that case.
                thrDoGetFace.Abort();
            }
            catch { }
            axDoccameraOcx1.bStopPlay();
            axDoccameraOcx1.Dispose();
            base.OnClosing(e);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // A null result means no fingerprint has been recorded yet.
            var vals = zhiWenYi_Base1.GetValues();
            if (vals == null)
            {
                MessageBox.Show("未录制指纹信息");
                return;
            }
            if (!_isgetface)
            {
                MessageBox.Show("未采集人脸图像");
                return;
            }
            //采集指纹
            byte[] _zwbuf = (byte[])vals["zw"];
            byte[] _zwimgbuf = (byte[])vals["photo"];
            var zwimgkey = UploadUtil.SaveLocalFile(_zwimgbuf);

            // The raw photo bytes are replaced by the key of the locally saved file, and zw is
            // stored as base64.
            vals.RemoveColumn("photo");
            vals.SetColumnValue("zw", FileTools.ConvertToBase64Str(_zwbuf));
            vals.SetColumnValue("photo_local_id", zwimgkey);

            //采集人脸
            var img = pbFacePhoto.Image;
            // The watermark is drawn on the image the picture box holds; it is disposed right
            // after conversion because the form closes next.
            FileTools.ImageWaterMarkDateTime(img);//图象加水印
            var photobuffor = FileTools.ConvertImageToBuffer(img);
            img.Dispose();
            var Face_key = UploadUtil.SaveLocalFile(photobuffor);//保存到本地
            vals.SetColumnValue("face_data", FileTools.ConvertToBase64Str(_Face_Buffer));
            vals.SetColumnValue("sf_photo_local_id", Face_key);

            data = vals;
            Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 开始采集人脸
        /// </summary>
        private void btnRegetFace_Click(object sender, EventArgs e)
        {
            _isgetface = false;
            // At most one thread is created; later presses only clear the flag, and the running
            // loop then resumes capturing.
            if (thrDoGetFace == null)
            {
                thrDoGetFace = new System.Threading.Thread(DoGetFace);
                thrDoGetFace.IsBackground = true;
                thrDoGetFace.Start();
            }
        }
        /// <summary>
        /// 人脸数据采集
        /// </summary>
        private void DoGetFace()
        {
            Action action = null;
            while (true)
            {
                if (action == null)
                {
                    action = () =>
                    {
                        labFaceMsg.Text = this._isgetface ? "已采集成功,请检查图像是否合适" : "人脸图像采集中……";
                        pbFacePhoto.Visible = this._isgetface;
                    };
                }
                // Updates the label and shows the picture box only when a face has been captured;
                // the loop then waits about 1.1 s per round.
                this.Invoke(action);
                System.Threading.Thread.Sleep(1111);
                if (!this._isgetface)
                {
                    _DoGetFace();
                }
            }

        }

        private void _DoGetFace()
        {
            string _base64 = axDoccameraOcx1.sGetBase64();//获取当前摄像头截图
            var img = FileTools.ConvertBufferToImage(FileTools.ConvertFromBase64Str(_base64));
            // An unreadable frame skips this round, and the loop retries on its next pass.
            if (img == null)
                return;
            var img2 = img;
            // Every frame is rescaled to 320x240 whatever its source size, and the original is
            // disposed.
            img = new Bitmap(img2, 320, 240);//缩小像素提高识别率
            img2.Dispose();

            //获取脸部特征数据（文件类型）
            var _feature = FaceFeatureCom.GetFaceFeature(img as Bitmap);
            // No feature means no usable face; the frame is discarded and the loop tries again.
            if (_feature == null)
            {
                img.Dispose();
                return;
            }
            // On the UI thread the image reaches the picture box before the flag and feature buffer
            // are set, so OK never sees the flag without its image. The previous image is disposed
            // there too.
            this.Invoke(new Action(() =>
            {
                if (pbFacePhoto.Image != null)
                {
                    pbFacePhoto.Image.Dispose();
                }
                pbFacePhoto.Image = img;
                _isgetface = true;
                _Face_Buffer = _feature;
            }));
        }
    }
}
