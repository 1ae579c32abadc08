/*
 * Adapts DC500UAZWY to ZhiWenYi_Base with SBNum "03". As with the other adapter, private wrappers
 * fill the base's handle fields, and the device's image and buffer callbacks are routed into
 * ZwPhotoImg and ZwBuffer. This adapter also supplies GetZWHandle. Comparisons here call methods
 * on the device instance rather than a static matcher.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorsaVo.BaseCom.Control
{
	public class ZhiWenYi_DC500UA : ZhiWenYi_Base
	{
		private IContainer components = null;

		private DorsaVo.BaseCom.Com.DC500UAZWY zwy;
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Name = "ZhiWenYi_Andr";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		public ZhiWenYi_DC500UA()
		{
			this.InitializeComponent();
			this.SBNum = "03";
			this.OpenSBHandle = new OpenSbDelegate(this._OpenSB);
			this.ColseSBHandle = new System.Action(this._CloseSB);
			this.CheckZWHandle = new CheckZWDelegate(this._CheckZW);
			this.CheckVerZWHandle = new CheckVerZWDelegate(this._CheckVerZW);
			this.GetZWHandle = new GetZWDelegate(this._GetZW);
			this.zwy = new DorsaVo.BaseCom.Com.DC500UAZWY();
			this.zwy.GetImgHandle = new System.Action<System.Drawing.Image>(this._SetImg);
			this.zwy.GetZWHandle = new System.Action<byte[]>(this._SetZw);
		}
		private void _SetImg(System.Drawing.Image img)
		{
			this.ZwPhotoImg = img;
		}
		private void _SetZw(byte[] _zw)
		{
			this.ZwBuffer = _zw;
		}
		private bool _OpenSB()
		{
			return this.zwy.OpenSB();
		}
		private void _CloseSB()
		{
			this.zwy.CloseSB();
		}
		private bool _CheckZW(byte[] ozw, byte[] nzw)
		{
			// Compares ozw through the device object's own MatchZW.
			return this.zwy.MatchZW(ozw);
		}
		private bool _CheckVerZW(ref byte[] ozw, byte[] nzw)
		{
			// The result comes entirely from the device's parameterless Match, and ozw is not
			// reassigned.
			return this.zwy.Match();
		}
		private bool _GetZW(ref byte[] ozw)
		{
			byte[] zw = this.zwy.GetZW();
			// A null from GetZW yields false and leaves ozw as the caller passed it. Otherwise ozw
			// is replaced with the device's array and true is returned.
			if (zw == null)
			{
				return false;
			}
			ozw = zw;
			return true;
		}
	}
}
