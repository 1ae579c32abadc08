using System.Drawing;
using System.Windows.Forms;

namespace SELTALIO.BLL
{
    /// <summary>
    /// The editor's scrolling panel: it takes the focus, so the editor's keys reach it, and keeps
    /// its scroll position when its child gets the focus instead of jumping to the child's corner.
    /// </summary>
    public class RPanel : Panel
    {
        public RPanel()
        {
            this.SetStyle(ControlStyles.Selectable, true);
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            return this.AutoScrollPosition;
        }
    }
}
