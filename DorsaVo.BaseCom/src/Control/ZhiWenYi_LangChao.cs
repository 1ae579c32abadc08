/*
 * Puts an ActiveX fingerprint control behind the delegates of ZhiWenYi_Base. The constructor sets
 * the open, close and check handlers, creates the control and subscribes to three of its events.
 * Opening starts the engine, then begins either registration or verification depending on
 * base.IsCheckZW. Templates from successful register and verify events go into base.ZwBuffer. Each
 * feature extraction replaces ZwPhotoImg with a drawn placeholder card, not a sensor image.
 * Closing shuts the engine down, and comparing two templates is handed to the control.
 */
using System;
using System.Drawing;

namespace DorsaVo.BaseCom.Control
{
    using AxTeldeNex;

    /// <summary>
    /// 狼潮指纹仪
    /// </summary>
    public class ZhiWenYi_LangChao : ZhiWenYi_Base
    {

        /// <summary>
        /// 狼潮
        /// </summary>
        AxZenlano axZenlano1;

        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构建
        /// </summary>
        public ZhiWenYi_LangChao()
        {
            InitializeComponent();
            SBNum = "04";
            // These handlers only call into axZenlano1 when invoked, so the control created below
            // must exist before OpenSBHandle is used.
            OpenSBHandle = new OpenSbDelegate(_OpenSB);
            ColseSBHandle = new Action(_CloseSB);
            CheckZWHandle = new CheckZWDelegate(_CheckZW);
            SetRegisterMode(1);

            axZenlano1 = new AxZenlano();
            // CreateControl creates the ActiveX control without placing it on a form, so its
            // methods and events can be used from this class.
            axZenlano1.CreateControl();

            axZenlano1.on_feature_extracted += new AxTeldeNex._DZenlanoEvents_on_feature_extractedEventHandler(axZenlano1_on_feature_extracted);
            axZenlano1.on_register += new AxTeldeNex._DZenlanoEvents_on_registerEventHandler(axZenlano1_on_register);
            axZenlano1.on_verify += new AxTeldeNex._DZenlanoEvents_on_verifyEventHandler(axZenlano1_on_verify);
        }

        void axZenlano1_on_verify(object sender, AxTeldeNex._DZenlanoEvents_on_verifyEvent e)
        {
            // A failed verification leaves ZwBuffer as it was, so an earlier template stays in
            // place.
            if (!e.result) return;
            byte[] zw = (byte[])e.ptemplate;
            base.ZwBuffer = zw;
        }

        void axZenlano1_on_register(object sender, AxTeldeNex._DZenlanoEvents_on_registerEvent e)
        {
            if (!e.result)
            {
                // A failed registration restarts registration at once, so the device keeps asking
                // for a finger and only a successful template reaches ZwBuffer.
                axZenlano1.fv_start_register();
                return;
            }
            byte[] zw = (byte[])e.ptemplate;
            base.ZwBuffer = zw;
        }

        void axZenlano1_on_feature_extracted(object sender, AxTeldeNex._DZenlanoEvents_on_feature_extractedEvent e)
        {
            // Draws a 200x250 white card with a label, the current date and the current time in
            // blue at alpha 150. The bitmap is not disposed because it is handed to ZwPhotoImg.
            Image objImage = new Bitmap(200, 250);
            Graphics objGraphics = System.Drawing.Graphics.FromImage(objImage);
            objGraphics.Clear(Color.White);
            SolidBrush objSolidBrush = new SolidBrush(Color.FromArgb(150, Color.Blue));
            Font objBoldFont = new Font("楷体", 30.0f, FontStyle.Bold, GraphicsUnit.Pixel);
            Font objFont = new Font("楷体", 30.0f, FontStyle.Regular, GraphicsUnit.Pixel);
            objGraphics.DrawString("输入指纹", objBoldFont, objSolidBrush, 25.0f, 40.0f);
            objGraphics.DrawString(DateTime.Now.ToString("yyyy-MM-dd"), objFont, objSolidBrush, 15.0f, 100.0f);
            objGraphics.DrawString(DateTime.Now.ToString("HH:mm:ss"), objBoldFont, objSolidBrush, 25.0f, 160.0f);
            objBoldFont.Dispose();
            objFont.Dispose();
            objSolidBrush.Dispose();
            objGraphics.Dispose();

            ZwPhotoImg = objImage;
        }


        bool _OpenSB()
        {
            // Engine start reports success as 0, while the start calls below report success as 1,
            // so the two checks compare against different values.
            bool bl = axZenlano1.fv_engine_init() == 0;
            if (!bl) return bl;

            //开始指纹
            if (!base.IsCheckZW)
            {
                bl = axZenlano1.fv_start_register() == 1;
            }
            else
            {
                bl = axZenlano1.fv_start_verify() == 1;
            }
            return bl;
        }

        void _CloseSB()
        {
            axZenlano1.fv_engine_uinit();
        }

        bool _CheckZW(byte[] ozw, byte[] nzw)
        {
            // The new template goes first and the stored one second, and only a result of 1 counts
            // as a match.
            return axZenlano1.fv_verify_template(nzw, ozw) == 1;
        }

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // The control is disposed only on a managed dispose, after any designer
                // components.
                axZenlano1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ZhiWenYi_LangChao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ZhiWenYi_LangChao";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
