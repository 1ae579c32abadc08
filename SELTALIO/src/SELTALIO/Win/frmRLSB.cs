/*
 * Drives a camera dialog that either captures a face feature (sbtype "1") or checks live faces
 * against a given feature (sbtype "2"). OnShown opens the camera through AForgeViedioComClass into
 * the player, initializes FaceFeatureCom and starts a background loop. That loop grabs a frame
 * about every 1.2 seconds, extracts a feature and updates the preview and status label on the UI
 * thread. FaceFeatureCom.recordFaceRect is shared with the frame handler, which outlines a
 * detected face. In capture mode, OK saves a 320x240 copy of the snapshot and fills data with its
 * local id and the Base64 feature.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DorsaVo.BaseCom;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    public partial class frmRLSB : Form
    {
        public frmRLSB()
        {
           
            InitializeComponent();
            videoSourcePlayer1.NewFrame += videoSourcePlayer1_NewFrame;
        }

        /// <summary>
        /// Public result flag set only when OK accepts a capture, while _IsGet is set by the worker
        /// thread and cleared by the re-capture button.
        /// </summary>
        public bool IsGet = false;
        private bool _IsGet = false;
        /// <summary>
        /// 特征值
        /// </summary>
        public byte[] TZ_Buffer;
        /// <summary>
        /// Must be set before the form is shown, since OnShown and DoThing read it to choose the
        /// mode.
        /// </summary>
        public string sbtype = "1";  //为1采集 为2比对
        AForgeViedioComClass viedio = new AForgeViedioComClass();

        public BaseDataModel data;

        /// <summary>
        /// 窗口显示时调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            labMsg.Text = "正在采集中……";
            labMsg.ForeColor = Color.Black;
            // Compare mode hides re-capture and OK, so data is never filled there, and TZ_Buffer
            // must already hold the stored feature.
            if(sbtype=="2")
            {
                labMsg.Text = "正在比对中……";  
                btnReGet.Visible = false;
                btnOK.Visible = false;
            }

            // open video device
            bool res = viedio.OpenVideo(this.videoSourcePlayer1);
            if (!res)
            {
                MessageBox.Show("打开摄像头失败");
                this.Close();
                return;
            }
            try
            {
                FaceFeatureCom.Init();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                this.Close();
                return;
            }
            // The all -1 rectangle means no face, because the frame handler draws only when Left
            // is above 0.
            FaceFeatureCom.recordFaceRect = Rectangle.FromLTRB(-1, -1, -1, -1);
            thrDoThing = new Thread(new ThreadStart(this.DoThing));
            thrDoThing.IsBackground = true;
            thrDoThing.Start();

        }

        /// <summary>
        /// 窗口关闭时调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                // If the camera or init failed, thrDoThing was never created, and the null
                // reference exception is swallowed here.
                thrDoThing.Abort();
            }
            catch
            {
                ;
            }

            // stop video device
            viedio.ClosVideo();
            
            base.OnClosed(e);
        }




        private Thread thrDoThing;


        private void videoSourcePlayer1_NewFrame(object sender, ref Bitmap image)
        {
            // A face whose rectangle starts at Left 0 is also not drawn.
            if (FaceFeatureCom.recordFaceRect.Left > 0)  //采集出人脸
            {
                Graphics g = Graphics.FromImage(image);
                g.DrawRectangle(Pens.LightSeaGreen, FaceFeatureCom.recordFaceRect);
                g.Dispose();
            }
        }

        private void DoThing()
        {
            while (true)
            {
                // Each cycle waits 1111 ms plus the 100 ms inside a step, about 1.2 s per attempt;
                // in capture mode the loop keeps idling after success until the thread is aborted.
                System.Threading.Thread.Sleep(1111);
                if (this.sbtype == "1")
                {
                    if (_IsGet == false)
                    {
                        this.DoGetFinger();
                    }
                }
                else if (this.sbtype == "2")
                {
                    this.DoCompare();
                }
            }
        }


        private void btnReGet_Click(object sender, EventArgs e)
        {
            FaceFeatureCom.recordFaceRect = Rectangle.FromLTRB(-1, -1, -1, -1);
            labMsg.Text = "正在采集中……";
            labMsg.ForeColor = Color.Black;
            _IsGet = false;
        }


        /// <summary>
        /// 获取人脸特征
        /// </summary>
        private void DoGetFinger()
        {
            FaceFeatureCom.recordFaceRect = Rectangle.FromLTRB(-1, -1, -1, -1);
            System.Threading.Thread.Sleep(100);
            Image img = viedio.GetPicture();
            if (img == null)
            {
                return;
            }
            byte[] bufFace = FaceFeatureCom.GetFaceFeature((Bitmap)img);
            if (bufFace == null)
            {
                // The frame is disposed only when no feature was found; otherwise the picture box
                // takes it over.
                img.Dispose();
                return;
            }

            // The flag is set first so the next cycles skip capture even before the UI update
            // finishes.
            _IsGet = true;
            this.TZ_Buffer = bufFace;

            //显示出来

            this.Invoke(new Action(() =>
            {
                // Runs on the UI thread through Invoke, which blocks the worker until done; the
                // old preview image is disposed before it is replaced.
                labMsg.Text = "已采集成功";
                labMsg.ForeColor = Color.Blue;
                if( this.picGet.Image != null)
                {
                    this.picGet.Image.Dispose();
                }
                this.picGet.Image = img;
            }));
        }

        private void DoCompare()
        {
            FaceFeatureCom.recordFaceRect = Rectangle.FromLTRB(-1, -1, -1, -1);
            System.Threading.Thread.Sleep(100);
            Image img = viedio.GetPicture();
            if (img == null)
            {
                return;
            }
            byte[] bufFace = FaceFeatureCom.GetFaceFeature((Bitmap)img);
            if (bufFace == null)
            {
                img.Dispose();
                return;
            }

            // Runs every cycle with no stop flag, so results keep refreshing until the form
            // closes.
            bool boFlag = FaceFeatureCom.Compare(bufFace, this.TZ_Buffer);

            this.Invoke(new Action(() =>
            {
                if (picGet.Image != null)
                {
                    picGet.Image.Dispose();
                }
                picGet.Image = img;
                // The appended time makes each new result visible even when the outcome repeats.
                labMsg.Text = (boFlag ? "比对成功" : "比对失败") + "   " + DateTime.Now.ToString("HH:mm:ss");
                labMsg.ForeColor = boFlag ? Color.Blue : Color.Red;
            }));

        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this._IsGet)
            {
                IsGet = true;

                Image img = this.picGet.Image;
                // The snapshot is scaled to a fixed 320x240 whatever the camera size, then both
                // images are disposed after encoding.
                Image imgls1 = new Bitmap(img, 320, 240);
                byte[] imgbuf = FileTools.ConvertImageToBuffer(imgls1);
                imgls1.Dispose();
                img.Dispose();

                string localID = UploadUtil.SaveLocalFile(imgbuf);
                //data
                this.data = new BaseDataModel();
                this.data.SetColumnValue("photo_local_id", localID); ;
                // The feature bytes are stored as Base64 next to the saved photo's local id.
                this.data.SetColumnValue("face_buffer", FileTools.ConvertToBase64Str(this.TZ_Buffer)); ;

                this.Close();
            }
            else
            {
                // Pressing OK before a feature is captured only warns, and the form stays open.
                MessageBox.Show("尚未采集完成");
            }
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }



    }
}
