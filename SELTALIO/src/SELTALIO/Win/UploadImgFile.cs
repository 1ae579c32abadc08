/*
 * Uploads a list of local files on a background thread while a small window shows progress, then
 * closes itself. OnShown sizes the progress bar to the item count and starts the worker. DoUpload
 * goes through the items in order and marshals label and bar updates to the UI thread with Invoke.
 * In test mode it copies local values; otherwise UploadOne posts each file and fills in its
 * result. The first failure stops the loop and is reported before the window closes, and uilist
 * must be set before the window is shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;

namespace SELTALIO.Win
{
    /// <summary>
    /// 上传文件：uploads each item's local file to UploadUrl with DPTWebClient, so the login's
    /// session goes along, and takes upload_id and upload_path from the server's reply. IsComplete
    /// is set only when every item is done; in test mode nothing is sent and each item keeps its
    /// local id and file.
    /// </summary>
    public class UploadImgFile : Form
    {
        /// <summary>
        /// Items are updated in place, so the caller reads upload_id and upload_path from these
        /// same objects after the window closes.
        /// </summary>
        public List<UploadItem> uilist;
        public string UploadUrl = "";
        public bool IsTest;
        public bool IsComplete;
        private ProgressBar pbUpload;
        private Label labMsg;

        public UploadImgFile()
        {
            this.pbUpload = new ProgressBar();
            this.labMsg = new Label();
            this.pbUpload.Location = new System.Drawing.Point(12, 40);
            this.pbUpload.Name = "pbUpload";
            this.pbUpload.Size = new System.Drawing.Size(360, 23);
            this.labMsg.Location = new System.Drawing.Point(12, 12);
            this.labMsg.Name = "labMsg";
            this.labMsg.Size = new System.Drawing.Size(360, 20);
            this.ClientSize = new System.Drawing.Size(384, 80);
            this.Controls.Add(this.pbUpload);
            this.Controls.Add(this.labMsg);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "UploadImgFile";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "上传文件";
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The bar's value is i + 1 after item i, so it is full after the last item; with an
            // empty list the loop is skipped and IsComplete is set at once.
            this.pbUpload.Maximum = uilist.Count;
            // IsBackground lets the process exit without waiting for an upload still in progress.
            new Thread(DoUpload) { IsBackground = true }.Start();
        }

        private void DoUpload()
        {
            string error = null;
            try
            {
                for (int i = 0; i < uilist.Count; i++)
                {
                    UploadItem ui = uilist[i];
                    // Invoke is synchronous, so the captured i still holds this item's index when
                    // the label is written.
                    this.Invoke((Action)(() => { labMsg.Text = "正在上传第" + (i + 1) + "个文件，共" + uilist.Count + "个……"; }));
                    string fn = UploadUtil.GetLocalFileName(ui.local_id);
                    if (IsTest)
                    {
                        ui.upload_id = ui.local_id;
                        ui.upload_path = fn;
                    }
                    else
                    {
                        UploadOne(ui, fn);
                    }
                    this.Invoke((Action)(() => { pbUpload.Value = i + 1; }));
                }
                // Reached only when no item threw, so after a failure IsComplete stays false even
                // though earlier items already carry server values.
                IsComplete = true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            // The close runs on the UI thread, after any error message has been dismissed.
            this.Invoke((Action)(() =>
            {
                if (error != null)
                {
                    MessageBox.Show("上传文件失败：" + error);
                }
                this.Close();
            }));
        }

        /// <summary>
        /// Posts the file and reads the reply as loginDPT reads its own: flag "1" is success,
        /// msg says why not.
        /// </summary>
        private void UploadOne(UploadItem ui, string fn)
        {
            DPTWebClient client = new DPTWebClient();
            string backstr = System.Text.Encoding.UTF8.GetString(client.UploadFile(UploadUrl, "POST", fn));
            List<BaseDataModel> _emps = WebTools.ConvertFromJsonStr(backstr);
            // An empty reply list counts as a failure and stops the whole run.
            if (_emps.Count == 0)
            {
                throw new Exception("无上传返回信息");
            }
            if (_emps[0].GetValueStr("flag") != "1")
            {
                throw new Exception(_emps[0].GetValueStr("msg"));
            }
            // Only the first record of the reply is read.
            ui.upload_id = _emps[0].GetValueStr("upload_id");
            ui.upload_path = _emps[0].GetValueStr("upload_path");
        }
    }
}
