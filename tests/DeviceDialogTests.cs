/*
 * Drives the main window's photo, pen signature and fingerprint dialogs end to end. Ui.OnDialog
 * registers what to do when the next dialog of a type opens, and then the window method that shows
 * it is called. The test reads the JSON the method returns and checks the local files named by its
 * ids. Message boxes raised inside a dialog are answered and collected the same way as elsewhere,
 * with follow-up steps waiting on Ui.When until the message has arrived.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DorsaVo.BaseCom.Control;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win;
using SELTALIO.Win.BLL;
using Xunit;

/// <summary>The main window's photo, signature and fingerprint dialogs on the device stand-ins.</summary>
public class DeviceDialogTests
{
    /// <summary>
    /// Gives the camera one 640×480 blue frame and returns the directory, so the call can wrap
    /// NewDeviceDir.
    /// </summary>
    static string Camera(string devices)
    {
        Directory.CreateDirectory(Path.Combine(devices, "camera"));
        TestSupport.Pattern(Color.Blue, 8, 640, 480).Save(Path.Combine(devices, "camera", "a.png"), ImageFormat.Png);
        return devices;
    }

    [Fact]
    public void GetSfzPhoto_SavesTheCameraPictureAndCancelGivesNothing()
    {
        string devices = Camera(TestSupport.NewDeviceDir());
        Ui.Run(() =>
        {
            // OK is clicked only once the video player inside the camera control holds a frame.
            Ui.OnDialog<GetSfzPhoto>(f => Ui.When(() => f.Controls.Find("camera", true)[0].Controls[0] is AForge.Controls.VideoSourcePlayer p && p.GetCurrentVideoFrame() != null, () => Ui.Click(f, "btnOK")));
            BaseDataModel photo = WebTools.ConvertFromJsonStr(Ui.Win.getSfzPhoto2())[0];
            // The 640×480 frame is saved as a 240×180 photo.
            using (Image img = FileTools.ImageFromFile(UploadUtil.GetLocalFileName(photo.GetValueStr("photo_local_id"))))
                Assert.Equal(new Size(240, 180), img.Size);
            Ui.OnDialog<GetSfzPhoto>(f => Ui.Click(f, "btnCancle"));
            // Cancel gives an empty string.
            Assert.Equal("", Ui.Win.getSfzPhoto2());
        });
    }

    [Fact]
    public void GetPenSign_GivesWhatWasDrawnAndRefusesAnEmptyPad()
    {
        TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            List<string> messages = new List<string>();
            Ui.OnDialog<GetPenSign>(f =>
            {
                Control pad = Ui.Field<Control>(f, "axHWPenSign1");
                Ui.AnswerMessageBox(DialogResult.OK, messages);
                // The pad is still empty, so OK shows a message and the dialog stays open.
                Ui.Click(f, "btnOK");
                Ui.When(() => messages.Count == 1, () =>
                {
                    // OnMouseDown and OnMouseMove are protected on Control, so they are called by
                    // reflection to draw a stroke from (10,10) to (100,40).
                    MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance);
                    MethodInfo move = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);
                    down.Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0) });
                    move.Invoke(pad, new object[] { new MouseEventArgs(MouseButtons.Left, 0, 100, 40, 0) });
                    Ui.Click(f, "btnOK");
                });
            });
            BaseDataModel sign = WebTools.ConvertFromJsonStr(Ui.Win.getPenSign())[0];
            Assert.Equal("未获取到签名信息", messages[0]);
            byte[] png = File.ReadAllBytes(UploadUtil.GetLocalFileName(sign.GetValueStr("photo_local_id")));
            // pensign is the base64 of the very PNG file saved under photo_local_id.
            Assert.Equal(Convert.ToBase64String(png), sign.GetValueStr("pensign"));
            using (Bitmap drawn = new Bitmap(new MemoryStream(png)))
            {
                // (55,25) is the midpoint of the stroke, so it is dark; (100,10) is off the stroke
                // and stays white.
                Assert.True(drawn.GetPixel(55, 25).R < 100);
                Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(100, 10).ToArgb());
            }
        });
    }

    [Fact]
    public void GetKsZW2_TakesFingerprintAndPhotoOrRefusesWithoutThem()
    {
        string devices = Camera(TestSupport.NewDeviceDir());
        Bitmap finger = TestSupport.Pattern(Color.Black, 7);
        Ui.Run(() =>
        {
            List<string> messages = new List<string>();
            Ui.OnDialog<GetKsZW>(f =>
            {
                Ui.AnswerMessageBox(DialogResult.OK, messages);
                Ui.Click(f, "btnOK");
                // The first OK, with no fingerprint, only shows a message. After it, three presses
                // 300 ms apart enrol the finger and OK closes the dialog.
                Ui.When(() => messages.Count == 1, () => Ui.Steps(300, Ui.Presses(devices, finger, finger, finger, (Action)(() => Ui.Click(f, "btnOK")))));
            });
            BaseDataModel data = WebTools.ConvertFromJsonStr(Ui.Win.getKsZW2())[0];
            Assert.Equal("未录制指纹信息", messages[0]);
            Assert.Equal("01", data.GetValueStr("sbnum"));
            Assert.Equal(256, Convert.FromBase64String(data.GetValueStr("zw")).Length);
            Assert.True(File.Exists(UploadUtil.GetLocalFileName(data.GetValueStr("photo_local_id"))));
            // Both the fingerprint photo and the camera picture are saved locally.
            Assert.True(File.Exists(UploadUtil.GetLocalFileName(data.GetValueStr("sf_photo_local_id"))));
            Ui.OnDialog<GetKsZW>(f => Ui.Click(f, "btnCancle"));
            // Cancelling the dialog gives an empty string.
            Assert.Equal("", Ui.Win.getKsZWOther("01"));
        });
    }

    [Fact]
    public void GetZWThenCheckZW_MatchesTheSameFingerOnly()
    {
        string devices = TestSupport.NewDeviceDir();
        Bitmap finger = TestSupport.Pattern(Color.Black, 7), other = TestSupport.Pattern(Color.Black, 23);
        Ui.Run(() =>
        {
            Ui.OnDialog<GetZW>(f => Ui.Steps(300, Ui.Presses(devices, finger, finger, finger, (Action)(() => Ui.Click(f, "btnOK")))));
            BaseDataModel data = WebTools.ConvertFromJsonStr(Ui.Win.getZW("01"))[0];
            string zw = data.GetValueStr("zw");
            Assert.True(File.Exists(UploadUtil.GetLocalFileName(data.GetValueStr("photo_local_id"))));

            List<string> results = new List<string>();
            // Each check opens the dialog in compare mode: one press, then the status is recorded
            // before OK closes it.
            Ui.OnDialog<GetZW>(f => Ui.Steps(300, Ui.Presses(devices, finger, (Action)(() => { results.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnOK"); }))));
            Ui.Win.checkZW("01", zw);
            Ui.OnDialog<GetZW>(f => Ui.Steps(300, Ui.Presses(devices, other, (Action)(() => { results.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnOK"); }))));
            Ui.Win.checkZW("01", zw);
            Assert.Equal(new[] { "比对成功", "比对失败" }, results);

            List<string> messages = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            // An empty template shows a message at once, and no dialog handler is registered for
            // this call.
            Ui.Win.checkZW("01", "");
            Assert.Equal("无指纹信息……", messages[0]);
        });
    }
}
