using System;
using System.Threading;
using System.Windows.Forms;

namespace SELTALIO.Win
{
    /// <summary>
    /// Progress dialog: runs the method on a thread of its own once shown, and closes when it
    /// ends. The method reaches the UI through Invoke, which the dialog's message loop serves.
    /// </summary>
    public class FormStatus : Form
    {
        private readonly Action method;
        private Label labMsg;

        public FormStatus(string caption, string msg, Action method)
        {
            this.method = method;
            this.labMsg = new Label();
            this.labMsg.Dock = DockStyle.Fill;
            this.labMsg.Name = "labMsg";
            this.labMsg.Text = msg;
            this.labMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ClientSize = new System.Drawing.Size(320, 80);
            this.Controls.Add(this.labMsg);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormStatus";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = caption;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            new Thread(() =>
            {
                try
                {
                    method();
                }
                finally
                {
                    this.BeginInvoke((Action)this.Close);
                }
            })
            {
                IsBackground = true
            }.Start();
        }
    }
}
