/*
 * Lets the user pick a rotation angle on a dial and passes it to the parent control's ImgRotation.
 * Load draws a circle with crosshairs into a bitmap and wires the mouse and textbox handlers. A
 * left-button press or drag on the dial stores the point, redraws a red line to the centre and
 * writes the angle from GetSin into txtSin. TextChanged then enables OK only for 1 to 359. Typing
 * in the box hides the red line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SELTALIO.BaseToolFuntion;
namespace Twain.MyControls
{
    /// <summary>
    /// 图片旋转校正
    /// </summary>
    public partial class FormImgRotation : FormToolBase
    {

        /// <summary>
        /// Dial image shown by pbRoImg; disposed when the form is disposed.
        /// </summary>
        Bitmap m_RoImg;
        public FormImgRotation()
        {
            InitializeComponent();

            this.Location = new Point(155, 55);
            this.Load += new EventHandler(FormImgRotation_Load);
            this.Disposed += new EventHandler(FormImgRotation_Disposed);
        }

        private void FormImgRotation_Disposed(object sender, EventArgs e)
        {
            m_RoImg.Dispose();
        }
        private void FormImgRotation_Load(object sender, EventArgs e)
        {

            m_RoImg = new Bitmap(160, 160);
            Graphics g=Graphics.FromImage(m_RoImg);
            Pen penb = new Pen(Color.Black);
            // The circle fills the 160x160 bitmap, and the axes cross at pixel 79, which GetSin
            // and the Paint handler use as the centre.
            g.DrawArc(penb,0,0,159,159,360,360);
            g.DrawLine(penb,0,79,159,79);
            g.DrawLine(penb,79,0,79,159);
            g.Dispose();
            penb.Dispose();
            pbRoImg.Image = m_RoImg;



            // One handler for down, move and up, so dragging with the left button keeps updating
            // the angle.
            pbRoImg.MouseDown += new MouseEventHandler(pbRoImg_MouseChange);
            pbRoImg.MouseMove += new MouseEventHandler(pbRoImg_MouseChange);
            pbRoImg.MouseUp += new MouseEventHandler(pbRoImg_MouseChange);
            pbRoImg.Paint += new PaintEventHandler(pbRoImg_Paint);

            // Typed input no longer matches the clicked point, so KeyDown clears the red line.
            txtSin.KeyDown += new KeyEventHandler(txtSin_KeyDown);
            txtSin.TextChanged += new EventHandler(txtSin_TextChanged);
        }

        private void txtSin_TextChanged(object sender, EventArgs e)
        {
            bool istempnum = true;
            int tempva = 0;
            istempnum =Int32.TryParse(txtSin.Text.Trim(),out tempva);

            if (istempnum)
            {
                // 0 and 360 leave OK disabled, so a no-op rotation can't be confirmed.
                istempnum = tempva > 0 && tempva < 360;
            }
            btnOK.Enabled = istempnum;
        }

        private void txtSin_KeyDown(object sender, KeyEventArgs e)
        {
            if (isPaintPoint)
            {
                isPaintPoint = false;
                this.pbRoImg.Invalidate();
            }
        }
        Point poiSelectPoint;
        bool isPaintPoint = false;
        private void pbRoImg_MouseChange(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Location.X >= 0 && e.Location.X < pbRoImg.Width && e.Location.Y >= 0 && e.Location.Y < pbRoImg.Height)
                {
                    poiSelectPoint = e.Location;
                    isPaintPoint = true;
                    this.pbRoImg.Invalidate();
                    // Setting Text raises TextChanged, which decides whether OK is enabled.
                    txtSin.Text = GetSin().ToString();
                }
            }

        }
        /// <summary>
        /// Returns degrees clockwise from straight up; the centre pixel itself gives 0.
        /// </summary>
        private int GetSin()
        {
            int tempx = poiSelectPoint.X;
            int tempy = poiSelectPoint.Y;

            if (tempx == 79)
            {
                if (tempy <= 79)
                {
                    return 0;
                }
                else if (tempy > 79)
                {
                    return 180;
                }
            }
            if (tempy == 79)
            {
                if (tempx < 79)
                {
                    return 270;
                }
                else if (tempx >= 79)
                {
                    return 90;
                }
            }

            int tempoverx = tempx - 79;
            // Y is flipped because screen Y grows downward.
            int tempovery = 79 - tempy;
            int tempsin = (int)(Math.Atan(((double)tempovery) / ((double)tempoverx)) * 180 / Math.PI);
            if (tempx > 79)
            {
                // Example (159,0): dx 80, dy 79, atan of 0.9875 is about 44.6, truncated to 44,
                // giving 46.
                return 90 - tempsin;
            }
            else if (tempx < 79)
            {
                // Example (0,159): dx -79, dy -80, atan of 1.0127 gives 45, so 225 (lower left).
                return 270 - tempsin;
            }

            return tempsin;
        }
        private void pbRoImg_Paint(object sender, PaintEventArgs e)
        {
            if (isPaintPoint)
            {
                Graphics g = e.Graphics;
                g.DrawLine(Pens.Red, poiSelectPoint.X,poiSelectPoint.Y, 79, 79);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // OK is enabled only after TextChanged parsed this text as 1 to 359.
            int tempsin = Convert.ToInt32(txtSin.Text.Trim());
            this.ParentControl.ImgRotation(tempsin);
        }


    }
}
