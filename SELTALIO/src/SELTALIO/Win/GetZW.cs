using System;
using System.Drawing;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;

namespace SELTALIO.Win
{
    /// <summary>
    /// 人员指纹采集：the reader picked by zwtype as in GetKsZW. OK hands back the fingerprint in
    /// data; with IsCheckZW the live finger is verified against checkzwstr (Base64 of the stored
    /// template) and the reader shows the result.
    /// </summary>
    public class GetZW : Form
    {
        public BaseDataModel data;
        /// <summary>
        /// "02", "03" and "04" pick specific readers; anything else uses ZhiWenYi_ZK.
        /// </summary>
        public string zwtype = "";
        public bool IsCheckZW;
        public string checkzwstr = "";
        protected DorsaVo.BaseCom.Control.ZhiWenYi_Base zhiWenYi_Base1;
        private Button btnOK;
        private Button btnCancle;

        public GetZW()
        {
            this.btnOK = new Button();
            this.btnCancle = new Button();
            this.btnOK.Location = new Point(165, 217);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "确 定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancle.Location = new Point(266, 217);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new Size(75, 23);
            this.btnCancle.Text = "取 消";
            this.btnCancle.Click += new EventHandler(this.btnCancle_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.ClientSize = new Size(529, 262);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancle);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "GetZW";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "采集指纹";
        }

        protected override void OnLoad(EventArgs e)
        {
            // Scaled here, as GetKsZW's designer scales it, once a subclass has added its controls;
            // the reader, added after, keeps its own scale.
            this.AutoScaleMode = AutoScaleMode.Font;
            if (zwtype == "02")
            {
                zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_Andr();
            }
            else if (zwtype == "03")
            {
                zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_DC500UA();
            }
            else if (zwtype == "04")
            {
                zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_LangChao();
            }
            else
            {
                zhiWenYi_Base1 = new DorsaVo.BaseCom.Control.ZhiWenYi_ZK();
            }
            zhiWenYi_Base1.Location = new Point(12, 14);
            this.Controls.Add(zhiWenYi_Base1);
            if (IsCheckZW)
            {
                this.Text = "验证指纹";
                zhiWenYi_Base1.SetCheckModel(true, FileTools.ConvertFromBase64Str(checkzwstr));
            }
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            zhiWenYi_Base1.OpenSB();
        }

        /// <summary>
        /// Adds what the dialog takes beside the fingerprint; false keeps the dialog open.
        /// </summary>
        protected virtual bool AddValues(BaseDataModel vals)
        {
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (IsCheckZW)
            {
                this.Close();
                return;
            }
            BaseDataModel vals = zhiWenYi_Base1.GetValues();
            if (vals == null)
            {
                MessageBox.Show("未录制指纹信息");
                return;
            }
            if (!this.AddValues(vals))
            {
                return;
            }
            // As in GetKsZW: the fingerprint image becomes a local file and the template Base64.
            byte[] _zwbuf = (byte[])vals["zw"];
            string zwimgkey = UploadUtil.SaveLocalFile((byte[])vals["photo"]);
            vals.RemoveColumn("photo");
            vals.SetColumnValue("zw", FileTools.ConvertToBase64Str(_zwbuf));
            vals.SetColumnValue("photo_local_id", zwimgkey);
            data = vals;
            this.Close();
        }

        private void btnCancle_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
