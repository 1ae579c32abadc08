/*
 * Shows a borderless splash form modally while a background thread runs an initialization
 * delegate. That delegate can update the splash text through a static label reference.
 * SetSysDateTime sets the system date and time through the Visual Basic DateAndTime properties.
 */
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
			Form splash = new Form
			{
				FormBorderStyle = FormBorderStyle.None,
				StartPosition = FormStartPosition.CenterScreen,
				Width = 400,
				Height = 100
			};
			Label messageLabel = new Label
			{
				BorderStyle = BorderStyle.FixedSingle,
				BackColor = Color.White,
				AutoSize = false,
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.MiddleCenter,
				Text = "系统正在加载中，请稍后……"
			};
			splash.Controls.Add(messageLabel);
			appSysInitMessageLabel = messageLabel;
			new Thread(delegate()
			{
				// The worker waits until a form is open, which the splash's ShowDialog provides,
				// so the later Invoke has a window to marshal to.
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
				// Closing through Invoke on success or failure is what unblocks ShowDialog on the
				// calling thread.
				splash.Invoke(new Action(delegate()
				{
					splash.Close();
					splash.Dispose();
				}));
			})
			{
				IsBackground = true
			}.Start();
			splash.ShowDialog();
			appSysInitMessageLabel = null;
			if (errmsg != null)
			{
				// An exception from the delegate is captured on the worker and rethrown on the
				// calling thread after the splash has closed.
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
					// Invoke runs the text change on the UI thread, and any exception from it is
					// swallowed.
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
