using System;
using System.Linq;
using System.Windows.Forms;

namespace Twain.MyControls
{
    /// <summary>
    /// A tool window of the image editor: not a top-level window but a child placed inside the
    /// editor, whose commands go to that editor.
    /// </summary>
    public class FormToolBase : Form
    {
        public FormToolBase()
        {
            this.TopLevel = false;
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
        }

        /// <summary>
        /// The editor the window is parented to.
        /// </summary>
        public ImgDealControl ParentControl
        {
            get { return (ImgDealControl)this.Parent; }
        }

        /// <summary>
        /// Shown, a tool window comes above the image it acts on, and so do the editor's other
        /// tool windows, which a window added after them would otherwise cover.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && this.Parent != null)
            {
                foreach (FormToolBase tool in this.Parent.Controls.OfType<FormToolBase>().ToArray())
                    tool.BringToFront();
                this.BringToFront();
            }
        }
    }
}
