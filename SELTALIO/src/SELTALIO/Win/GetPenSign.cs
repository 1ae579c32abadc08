/*
 * Hosts a handwriting-pad ActiveX control in a small dialog that yields a captured signature.
 * OnShown gives the control the form's window handle, initializes it, and closes the dialog with a
 * message if that fails. Accepting, by the OK button or by window message 32766, reads the
 * signature as a Base64 image stream, decodes it, saves it through UploadUtil, and puts the local
 * id and the Base64 text into data. Every close path runs OnClosing, which finalizes the control.
 * data stays null unless a signature was accepted, so callers can test it after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    public partial class GetPenSign : Form
    {
        private string GetErrMsg(int flag)
        {
            //-1,没找到设备
            //-2,加载失败
            //-3,初始化失败
            //-4,不支持的图片格式
            //-5,没有签名数据
            //-6,无效输入参数
            //其他,数字
            if( flag == -1)
            {
                return "未找到对应的汉王手写设备";
            }
            else if (flag == -2)
            {
                return "手写模块加载失败";
            }
            else if (flag == -3)
            {
                return "手写模块初始化失败";
            }
            else if (flag == -4)
            {
                return "不支持的图片格式";
            }
            else if (flag == -5)
            {
                return "没有签名数据";
            }
            else if (flag == -6)
            {
                return "无效输入参数";
            }
            // Any code outside -1 to -6 is returned as its plain number, so -7 gives "-7".
            return flag.ToString();
        }

        /// <summary>
        /// Filled only by btnOK_Click just before closing; it stays null after cancel or a failed
        /// open.
        /// </summary>
        public BaseDataModel data;

        public GetPenSign()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口显示时调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
           
            // The handle is passed as an int, and this happens before HWInitialize is called.
            axHWPenSign1.HWSetExtWndHandle((int)this.Handle);
            int flag = axHWPenSign1.HWInitialize();

         
            if (flag != 0)
            {
                MessageBox.Show("打开签名设备失败：" + GetErrMsg(flag));
                // Closing here still raises OnClosing, so HWFinalize also runs after a failed
                // initialization.
                this.Close();
                return;
            }
            axHWPenSign1.HWSetPenWidth(1);  //笔粗细1
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            axHWPenSign1.HWFinalize();
            base.OnClosing(e);
        }

        /// <summary>
        /// 消息处理
        /// </summary>
        /// <param name="m"></param>
        protected override void DefWndProc(ref   System.Windows.Forms.Message m)
        {
            if (m.Msg == 32766)
            {
                // Both arguments are null, which btnOK_Click allows because it never reads them.
                this.btnOK_Click(null, null);
            }

            base.DefWndProc(ref   m);
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string ls1 = axHWPenSign1.HWGetBase64Stream(2);           
            byte[] imgbuf = FileTools.ConvertFromBase64Str(ls1);
            // A null buffer clears the pad and leaves the dialog open so the user can sign again.
            if (imgbuf == null)
            {
                MessageBox.Show("未获取到签名信息");
                axHWPenSign1.HWClearPenSign();
                return;
            }

            // The saved file's local id is stored next to the raw Base64 string, not in place of
            // it.
            string localID = UploadUtil.SaveLocalFile(imgbuf);
            //data
            this.data = new BaseDataModel();
            this.data.SetColumnValue("photo_local_id", localID); ;
            this.data.SetColumnValue("pensign", ls1); ;

            this.Close();
        }



    }
}
