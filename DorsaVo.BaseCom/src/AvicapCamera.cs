/*
 * Embeds an avicap32 capture window as a child of a caller-supplied window and drives it with
 * capture messages sent through SendMessage. The constructor creates the window at once and sets
 * IsExistDevice from whether a handle came back. Start connects the driver and turns on preview.
 * Stop disconnects. GetPicture saves the current frame to a file and loads it as an Image. The two
 * public flags guard these calls, so Start must run before GetPicture, and Stop clears
 * IsDevicePlaying so the next Start connects again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DorsaVo.BaseCom.Util;

namespace DorsaVo.BaseCom
{
	public class AvicapCamera
	{
		[DllImport("avicap32.dll", EntryPoint = "capCreateCaptureWindowA")]
		private static extern IntPtr capCreateCaptureWindowA(byte[] lpszWindowName, int dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, int nID);

		[DllImport("avicap32.dll", EntryPoint = "capGetVideoFormat")]
		private static extern int capGetVideoFormat(IntPtr hWnd, IntPtr psVideoFormat, int wSize);

		[DllImport("User32.dll", EntryPoint = "SendMessage")]
		private static extern bool SendMessage(IntPtr hWnd, int wMsg, int wParam, IntPtr lParam);

		public AvicapCamera(IntPtr handle, int left, int top, int width, int height)
		{
			this.mControlPtr = handle;
			this.mWidth = width;
			this.mHeight = height;
			this.mLeft = left;
			this.mTop = top;
			this.SetCamera();
		}

		public void SetCamera()
		{
			byte[] lpszWindowName = new byte[100];
			// The style 1342177280 is WS_CHILD plus WS_VISIBLE (1073741824 + 268435456), so the
			// window shows inside the parent at mLeft, mTop with size mWidth by mHeight.
			this.hWndC = AvicapCamera.capCreateCaptureWindowA(lpszWindowName, 1342177280, this.mLeft, this.mTop, this.mWidth, this.mHeight, this.mControlPtr, 0);
			// A zero handle means creation failed, and Start then returns without sending
			// anything.
			this.IsExistDevice = (this.hWndC.ToInt32() != 0);
		}

		public void Start()
		{
			if (!this.IsExistDevice)
			{
				return;
			}
			if (this.IsDevicePlaying)
			{
				return;
			}
			// 1030, 1026 and 1027 match the video-stream, error and status callback messages
			// declared below; a null lParam leaves no callback set before 1034 connects driver 0.
			AvicapCamera.SendMessage(this.hWndC, 1030, 0, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1026, 0, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1027, 0, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1034, 0, IntPtr.Zero);
			// Turns scaling on, sets the preview rate to 66 ms per frame, turns overlay on and
			// then turns preview on.
			AvicapCamera.SendMessage(this.hWndC, 1077, 1, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1076, 66, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1075, 1, IntPtr.Zero);
			AvicapCamera.SendMessage(this.hWndC, 1074, 1, IntPtr.Zero);
			this.IsDevicePlaying = true;
		}

		public void Stop()
		{
			// Sends the disconnect without checking IsExistDevice; clearing the flag makes
			// GetPicture return null and lets a later Start reconnect.
			AvicapCamera.SendMessage(this.hWndC, 1035, 0, IntPtr.Zero);
			this.IsDevicePlaying = false;
		}

		public Image GetPicture()
		{
			if (!this.IsDevicePlaying)
			{
				return null;
			}
			try
			{
				string text = Path.Combine(Application.StartupPath, "avicappic.jpg");
				// The save-frame message needs an unmanaged ANSI path; SendMessage is synchronous,
				// so the copy can be freed as soon as it returns.
				IntPtr intPtr = Marshal.StringToHGlobalAnsi(text);
				AvicapCamera.SendMessage(this.hWndC, 1049, 0, intPtr);
				Marshal.FreeHGlobal(intPtr);
				// The image is loaded before the temporary file is deleted; any exception along
				// the way ends in the empty catch and a null result.
				Image result = FileTools.ImageFromFile(text);
				File.Delete(text);
				return result;
			}
			catch
			{
			}
			return null;
		}

		private const int WM_USER = 1024;

		private const int WS_CHILD = 1073741824;

		private const int WS_VISIBLE = 268435456;

		private const int WM_CAP_START = 1024;

		private const int WM_CAP_STOP = 1092;

		private const int WM_CAP_DRIVER_CONNECT = 1034;

		private const int WM_CAP_DRIVER_DISCONNECT = 1035;

		private const int WM_CAP_SAVEDIB = 1049;

		private const int WM_CAP_GRAB_FRAME = 1084;

		private const int WM_CAP_SEQUENCE = 1086;

		private const int WM_CAP_FILE_SET_CAPTURE_FILEA = 1044;

		private const int WM_CAP_SEQUENCE_NOFILE = 1087;

		private const int WM_CAP_SET_OVERLAY = 1075;

		private const int WM_CAP_SET_PREVIEW = 1074;

		private const int WM_CAP_SET_CALLBACK_VIDEOSTREAM = 1030;

		private const int WM_CAP_SET_CALLBACK_ERROR = 1026;

		private const int WM_CAP_SET_CALLBACK_STATUSA = 1027;

		private const int WM_CAP_SET_CALLBACK_FRAME = 1029;

		private const int WM_CAP_SET_SCALE = 1077;

		private const int WM_CAP_SET_PREVIEWRATE = 1076;

		/// <summary>
		/// Handle of the capture window; every message goes to it.
		/// </summary>
		private IntPtr hWndC;

		private IntPtr mControlPtr;

		private int mWidth;

		private int mHeight;

		private int mLeft;

		private int mTop;

		public bool IsExistDevice;

		public bool IsDevicePlaying;
	}
}
