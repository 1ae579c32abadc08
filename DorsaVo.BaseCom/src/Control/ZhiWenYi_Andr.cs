/*
 * Adapts the AndrZWY device to ZhiWenYi_Base. The constructor sets SBNum to "02" and fills the
 * base's open, close and two compare handles with private wrappers. It then routes the device's
 * image and byte-buffer callbacks into ZwPhotoImg and ZwBuffer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DorsaVo.BaseCom.Control
{
	public class ZhiWenYi_Andr : ZhiWenYi_Base
	{
		private AndrZWY newzwy;
		private IContainer components;
		public ZhiWenYi_Andr()
		{
			this.InitializeComponent();
			this.SBNum = "02";
			this.OpenSBHandle = new OpenSbDelegate(this._OpenSB);
			this.ColseSBHandle = new Action(this._CloseSB);
			this.CheckZWHandle = new CheckZWDelegate(this._CheckZW);
			this.CheckVerZWHandle = new CheckVerZWDelegate(this._CheckVerZW);
			// Each control instance owns its own AndrZWY, so callbacks from one device only ever
			// update this control's fields.
			this.newzwy = new AndrZWY();
			this.newzwy.newzwGetImgHandle = new Action<Image>(this.newzwGetImg);
			this.newzwy.newzwGetZWHandle = new Action<byte[]>(this.newzwGetZw);
		}
		private void newzwGetImg(Image img)
		{
			this.ZwPhotoImg = img;
		}
		private void newzwGetZw(byte[] _zw)
		{
			this.ZwBuffer = _zw;
		}
		private bool _OpenSB()
		{
			return this.newzwy.OpenNewZwSB();
		}
		private void _CloseSB()
		{
			this.newzwy.CloseNewZwSB();
		}
		private bool _CheckZW(byte[] ozw, byte[] nzw)
		{
			return AndrZWY.MatchZW(ozw, nzw);
		}
		/// <summary>
		/// Runs the same static comparison as _CheckZW, and ozw is never reassigned through the ref
		/// parameter.
		/// </summary>
		private bool _CheckVerZW(ref byte[] ozw, byte[] nzw)
		{
			return AndrZWY.MatchZW(ozw, nzw);
		}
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
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Name = "ZhiWenYi_Andr";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
