/*
 * A ZhiWenYi_Base control that hosts the fingerprint engine control axZKFPEngX1 and plugs its own
 * open, close and compare routines into the base's handle delegates. Opening initialises the
 * engine and, unless IsCheckZW is set, starts enrollment. Engine events then feed the base's
 * shared state: OnImageReceived sets ZwPhotoImg, OnCapture sets ZwBuffer in check mode, OnEnroll
 * sets it in enrollment, and OnFeatureInfo reports progress. A one-byte ZwBuffer marks that no
 * usable template exists yet, and any longer array counts as a real template.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AxZKFPEngXControl;
using DorsaVo.BaseCom.Util;

namespace DorsaVo.BaseCom.Control
{
	public class ZhiWenYi_ZK : ZhiWenYi_Base
	{
		public ZhiWenYi_ZK()
		{
			this.InitializeComponent();
			this.SBNum = "01";
			this.OpenSBHandle = new OpenSbDelegate(this._OpenSB);
			this.ColseSBHandle = new Action(this._CloseSB);
			this.CheckZWHandle = new CheckZWDelegate(this._CheckZW);
			this.SetRegisterMode(1);
			// Creates the engine's template cache before the event handlers are attached.
			this.axZKFPEngX1.CreateFPCacheDB();
			this.axZKFPEngX1.OnImageReceived += new IZKFPEngXEvents_OnImageReceivedEventHandler(this.axZKFPEngX1_OnImageReceived);
			this.axZKFPEngX1.OnCapture += new IZKFPEngXEvents_OnCaptureEventHandler(this.axZKFPEngX1_OnCapture);
			this.axZKFPEngX1.OnEnroll += new IZKFPEngXEvents_OnEnrollEventHandler(this.axZKFPEngX1_OnEnroll);
			this.axZKFPEngX1.OnFeatureInfo += new IZKFPEngXEvents_OnFeatureInfoEventHandler(this.axZKFPEngX1_OnFeatureInfo);
		}

		private void axZKFPEngX1_OnFeatureInfo(object sender, IZKFPEngXEvents_OnFeatureInfoEvent e)
		{
			// Only quality values below 2 go on, and the rest of the handler acts only in
			// enrollment mode.
			if (e.aQuality >= 2)
			{
				return;
			}
			if (!this.IsCheckZW)
			{
				byte[] zwBuffer = this.ZwBuffer;
				// A real template is already stored, so further feature reports change nothing.
				if (zwBuffer != null && zwBuffer.Length > 1)
				{
					return;
				}
				int state = this.axZKFPEngX1.EnrollIndex;
				// While more presses are needed, ZwBuffer is reset to the one-byte marker and the
				// status shows 4 minus EnrollIndex; for example, EnrollIndex 3 shows 1.
				if (state > 1)
				{
					this.ZwBuffer = new byte[1];
					this.SetStatusStr("再次输入" + (4 - state), Color.Black);
					return;
				}
				// On the last press this thread waits 300 ms for OnEnroll to store a real
				// template. If none arrives, it uses Invoke to get onto the UI thread, shows a
				// failure and restarts enrollment.
				ThreadStart ticker = delegate
				{
					Thread.Sleep(300);
					byte[] zw = ZwBuffer;
					if (zw != null && zw.Length > 1)
					{
						return;
					}
					this.Invoke(new Action(delegate
					{
						this.SetStatusStr("失败,重新输入", Color.Red);
						this.axZKFPEngX1.BeginEnroll();
					}));
				};
				new Thread(ticker)
				{
					IsBackground = true
				}.Start();
			}
		}

		private void axZKFPEngX1_OnEnroll(object sender, IZKFPEngXEvents_OnEnrollEvent e)
		{
			// A null or empty template means extraction failed: the engine's images are flushed,
			// enrollment restarts, and the one-byte marker is stored so the 300 ms check sees no
			// template.
			byte[] array = (byte[])this.axZKFPEngX1.GetTemplate();
			if (array == null || array.Length == 0)
			{
				this.axZKFPEngX1.FlushFPImages();
				this.axZKFPEngX1.BeginEnroll();
				array = new byte[1];
			}
			this.ZwBuffer = array;
			if (array.Length == 1)
			{
				this.SetStatusStr("提取失败,请输入", Color.Red);
			}
		}

		private void axZKFPEngX1_OnCapture(object sender, IZKFPEngXEvents_OnCaptureEvent e)
		{
			if (!this.IsCheckZW || !e.actionResult)
			{
				return;
			}
			// Only successful captures in check mode replace ZwBuffer.
			this.ZwBuffer = (byte[])e.aTemplate;
		}

		private void axZKFPEngX1_OnImageReceived(object sender, IZKFPEngXEvents_OnImageReceivedEvent e)
		{
			if (!e.aImageValid)
			{
				return;
			}
			try
			{
				// The engine writes the image to a fixed file beside the executable, which is
				// loaded into ZwPhotoImg and then deleted; any failure is swallowed and keeps the
				// previous image.
				string path = Path.Combine(Application.StartupPath, "fingerprint.bmp");
				File.Delete(path);
				this.axZKFPEngX1.SaveBitmap(path);
				Image zwPhotoImg = FileTools.ImageFromFile(path);
				this.ZwPhotoImg = zwPhotoImg;
				File.Delete(path);
			}
			catch
			{
			}
		}

		private bool _OpenSB()
		{
			// InitEngine returning 0 means success, and any other value yields false.
			int num = this.axZKFPEngX1.InitEngine();
			bool result = num == 0;
			if (!result)
			{
				return result;
			}
			if (!this.IsCheckZW)
			{
				this.axZKFPEngX1.BeginEnroll();
			}
			return true;
		}

		private void _CloseSB()
		{
			this.axZKFPEngX1.EndEngine();
		}

		private bool _CheckZW(byte[] ozw, byte[] nzw)
		{
			bool result = false;
			// The stored template is boxed into an object because the engine takes it by ref;
			// VerFinger's return value is the result, and the ref flag is discarded.
			object fptemplate = ozw;
			return this.axZKFPEngX1.VerFinger(ref fptemplate, nzw, true, ref result);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style setup: the engine is a 24 by 24 child control whose ActiveX state comes
		/// from the control's resources.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZhiWenYi_ZK));
			this.axZKFPEngX1 = new AxZKFPEngXControl.AxZKFPEngX();
			((System.ComponentModel.ISupportInitialize)(this.axZKFPEngX1)).BeginInit();
			base.SuspendLayout();
			this.axZKFPEngX1.Enabled = true;
			this.axZKFPEngX1.Location = new Point(7, 59);
			this.axZKFPEngX1.Name = "axZKFPEngX1";
			this.axZKFPEngX1.OcxState = ((AxHost.State)(resources.GetObject("axZKFPEngX1.OcxState")));
			this.axZKFPEngX1.Size = new Size(24, 24);
			this.axZKFPEngX1.TabIndex = 4;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.axZKFPEngX1);
			base.Name = "ZhiWenYi_ZK";
			base.Controls.SetChildIndex(this.axZKFPEngX1, 0);
			((System.ComponentModel.ISupportInitialize)(this.axZKFPEngX1)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		private AxZKFPEngXControl.AxZKFPEngX axZKFPEngX1;
	}
}
