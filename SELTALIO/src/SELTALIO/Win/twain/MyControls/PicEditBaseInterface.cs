/*
 * Defines an object holding one image that can be read, replaced or removed.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SELTALIO.Win.twain.MyControls
{
    public interface PicEditBaseInterface
    {
        /// <summary>
        /// 获得最新的图片
        /// </summary>
        Image GetImg();
        /// <summary>
        /// 设置当前的图片
        /// </summary>
        void SetImg(Image img);

        void RemoveImg();
    }
}
