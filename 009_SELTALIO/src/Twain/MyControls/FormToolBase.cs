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
    }
}
