using Microsoft.VisualBasic;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace DorsaVo.BaseUtil
{
	public class SysTools
	{
		private static Label appSysInitMessageLabel;
		public static bool AppSysInit(Action inithandle)
		{
			Exception errmsg = null;
			bool IsAppSysInitDone = false;
			Form f1 = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				StartPosition = FormStartPosition.CenterScreen,
				Width = 400,
				Height = 100
			};
			Label l1 = new Label
			{
				BorderStyle = BorderStyle.FixedSingle,
				BackColor = Color.White,
				AutoSize = false,
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = ("系统正在加载中，请稍后……")
			};
			f1.Controls.Add(l1);
			appSysInitMessageLabel = l1;
			new Thread(delegate()
			{
				while (Application.OpenForms.Count == 0)
				{
					Thread.Sleep(100);
				}
				try
				{
					inithandle();
					IsAppSysInitDone = true;
				}
				catch (Exception error)
				{
					errmsg = error;
				}
				f1.Invoke(new Action(delegate()
				{
					f1.Close();
					f1.Dispose();
				}));
			})
			{
				IsBackground = true
			}.Start();
			f1.ShowDialog();
			appSysInitMessageLabel = null;
			if (errmsg != null)
			{
				throw errmsg;
			}
			return IsAppSysInitDone;
		}
		public static void SetAppSysInitMessage(string msg)
		{
			try
			{
				if (appSysInitMessageLabel != null)
				{
					appSysInitMessageLabel.Invoke(new Action(delegate()
					{
						appSysInitMessageLabel.Text = msg;
					}));
				}
			}
			catch
			{
			}
		}
		public static void SetSysDateTime(DateTime d)
		{
			DateAndTime.Today = d;
			DateAndTime.TimeOfDay = d;
		}
	}
}
