/*
 * Swaps in a UsbCamera2. CreateCamera and both casts must name the same type, or the casts throw
 * InvalidCastException.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SELTALIO.Win
{
    /// <summary>
    /// 现场拍照 with the capture-window camera (UsbCamera2).
    /// </summary>
    public class GetSfzPhoto2 : GetSfzPhoto
    {
        /// <summary>
        /// Called from the base constructor, before this class's constructor body runs.
        /// </summary>
        protected override Control CreateCamera()
        {
            return new DorsaVo.BaseCom.Control.UsbCamera2();
        }

        protected override bool OpenCamera()
        {
            return ((DorsaVo.BaseCom.Control.UsbCamera2)camera).OpenSB();
        }

        protected override Image TakePicture()
        {
            return ((DorsaVo.BaseCom.Control.UsbCamera2)camera).GetPicture(3);
        }
    }
}
