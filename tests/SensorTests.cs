/*
 * Drives the capture dialogs end to end. Each test makes a fresh device directory and runs its
 * steps inside Ui.Run. Before calling the window method that opens a dialog, it hands Ui.OnDialog
 * the actions for that dialog type. It then parses the JSON the method returns with
 * WebTools.ConvertFromJsonStr and checks the saved image, template or status text. Settings
 * changed on Config.config are copied back from Config.config.Model so later tests see the loaded
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorsaVo.BaseCom;
using DorsaVo.BaseCom.Control;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win;
using SELTALIO.Win.BLL;
using Xunit;

/// <summary>Capture-window camera, fingerprint sensors "02" and "03", face SDK and window calls on the native stand-ins.</summary>
public class SensorTests
{
    /// <summary>
    /// Both patterns use the same colour with different second arguments. The fingerprint tests
    /// rely only on Finger matching itself and not matching Other.
    /// </summary>
    static readonly Bitmap Finger = TestSupport.Pattern(Color.Black, 50), Other = TestSupport.Pattern(Color.Black, 23);

    [Fact]
    public void CaptureCamera_TakesThePhotoOfTheDefaultCameraType()
    {
        string devices = TestSupport.NewDeviceDir();
        Directory.CreateDirectory(Path.Combine(devices, "camera"));
        TestSupport.Pattern(Color.Red, 8, 320, 240).Save(Path.Combine(devices, "camera", "a.jpg"), ImageFormat.Jpeg);
        Ui.Run(() =>
        {
            // Camera type "1" holds only for this test and is restored at the end. The photo
            // checked below must come from the red JPEG written into the camera folder.
            Config.config.zpsxt_type = "1";
            Ui.OnDialog<GetSfzPhoto2>(f => Ui.Click(f, "btnOK"));
            BaseDataModel photo = WebTools.ConvertFromJsonStr(Ui.Win.getSfzPhoto())[0];
            // The pixel at x 3, row 120 must have red above 200 and green below 80, which shows
            // the saved photo carries the red picture rather than a blank frame.
            using (Bitmap img = (Bitmap)FileTools.ImageFromFile(UploadUtil.GetLocalFileName(photo.GetValueStr("photo_local_id"))))
                Assert.True(img.GetPixel(3, 120).R > 200 && img.GetPixel(3, 120).G < 80);

            // GetKsZW2 gets three Finger presses before btnOK. The result must report sbnum "01"
            // and point at a photo file that exists.
            Ui.OnDialog<GetKsZW2>(f => Ui.Steps(300, Ui.Presses(devices, Finger, Finger, Finger, (Action)(() => Ui.Click(f, "btnOK")))));
            BaseDataModel data = WebTools.ConvertFromJsonStr(Ui.Win.getKsZW())[0];
            Assert.True(File.Exists(UploadUtil.GetLocalFileName(data.GetValueStr("sf_photo_local_id"))));
            Assert.Equal("01", data.GetValueStr("sbnum"));
            Config.config.zpsxt_type = Config.config.Model["zpsxt_type"];
        });
    }

    [Fact]
    public void Sensor03_EnrolsOverThreeReadingsStartingOverAfterAMismatchThenVerifies()
    {
        string devices = TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            List<string> seen = new List<string>();
            // Trace: Finger then Other records the first status. Three more Finger presses record
            // the second. So the mismatch restarts enrolment, and three fresh matching readings
            // complete it.
            Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, Finger, Other, (Action)(() => seen.Add(Ui.FingerStatus(f))),
                Finger, Finger, Finger, (Action)(() => { seen.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnOK"); }))));
            // getZW("03") opens the dialog and returns the enrolment as JSON; its zw value is the
            // template the verification below checks against.
            BaseDataModel data = WebTools.ConvertFromJsonStr(Ui.Win.getZW("03"))[0];
            Assert.Equal(new[] { "比对失败", "已获取" }, seen);
            Assert.Equal("03", data.GetValueStr("sbnum"));
            string zw = data.GetValueStr("zw");

            List<string> results = new List<string>();
            // Verification gets one matching press and then one mismatching press, with the status
            // recorded after each, so both outcomes are seen in a single dialog.
            Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, Finger, (Action)(() => results.Add(Ui.FingerStatus(f))), Other, (Action)(() => { results.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnOK"); }))));
            Ui.Win.checkZW("03", zw);
            Assert.Equal(new[] { "比对成功", "比对失败" }, results);
        });
    }

    [Fact]
    public void Sensor03_GivesBackTheFingerTheRightWayUp()
    {
        string devices = TestSupport.NewDeviceDir();
        // The image is 256×288, black over the top 100 rows and white below. Because its top and
        // bottom differ, a flipped result can be detected.
        Bitmap darkTop = new Bitmap(256, 288);
        using (Graphics g = Graphics.FromImage(darkTop))
        {
            g.Clear(Color.White);
            g.FillRectangle(Brushes.Black, 0, 0, 256, 100);
        }
        Ui.Run(() =>
        {
            Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, darkTop, darkTop, darkTop, (Action)(() => Ui.Click(f, "btnOK")))));
            BaseDataModel data = WebTools.ConvertFromJsonStr(Ui.Win.getZW("03"))[0];
            using (Bitmap img = (Bitmap)FileTools.ImageFromFile(UploadUtil.GetLocalFileName(data.GetValueStr("photo_local_id"))))
            {
                // Row 20 must still be dark and row 260 light; an upside-down image would swap the
                // two.
                Assert.True(img.GetPixel(128, 20).R < 60);
                Assert.True(img.GetPixel(128, 260).R > 200);
            }
        });
    }

    [Fact]
    public void Sensor02_EnrolsAndVerifies()
    {
        string devices = TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            // A second or a third reading unlike the first starts the enrolment over.
            List<string> seen = new List<string>();
            // Trace: Finger, Other records the first failure. Finger, Finger, Other records the
            // second, when the third reading differs. Only Finger ×3 after that completes
            // enrolment before btnOK.
            Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, Finger, Other, (Action)(() => seen.Add(Ui.FingerStatus(f))),
                Finger, Finger, Other, (Action)(() => seen.Add(Ui.FingerStatus(f))), Finger, Finger, Finger, (Action)(() => Ui.Click(f, "btnOK")))));
            string zw = WebTools.ConvertFromJsonStr(Ui.Win.getZW("02"))[0].GetValueStr("zw");
            Assert.Equal(new[] { "比对失败", "比对失败" }, seen);
            List<string> results = new List<string>();
            Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, Finger, (Action)(() => results.Add(Ui.FingerStatus(f))), Other, (Action)(() => { results.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnOK"); }))));
            Ui.Win.checkZW("02", zw);
            Assert.Equal(new[] { "比对成功", "比对失败" }, results);

            // Cancelling GetKsZW leaves getKsZWOther("02") returning an empty string.
            Ui.OnDialog<GetKsZW>(f => Ui.Click(f, "btnCancle"));
            Assert.Equal("", Ui.Win.getKsZWOther("02"));
        });
    }

    [Fact]
    public void Sensors_GoOnReadingAfterACaptureThatFails()
    {
        string devices = TestSupport.NewDeviceDir();
        string header = Path.Combine(Application.StartupPath, "finger.bmp"), kept = header + ".kept";
        List<string> seen = new List<string>();
        try
        {
            Ui.Run(() =>
            {
                // The same failing-first-capture sequence runs once for sensor "02" and once for
                // "03", each starting with the header moved aside.
                foreach (string sbnum in new[] { "02", "03" })
                {
                    // Without the image header beside the program the first capture fails.
                    File.Move(header, kept);
                    Ui.OnDialog<GetZW>(f => Ui.Steps(250, Ui.Presses(devices, Finger, (Action)(() => File.Move(kept, header)),
                        Finger, Finger, Finger, (Action)(() => { seen.Add(Ui.FingerStatus(f)); Ui.Click(f, "btnCancle"); }))));
                    // The returned JSON is ignored; only the statuses recorded in the dialog
                    // matter here.
                    Ui.Win.getZW(sbnum);
                }
            });
        }
        finally
        {
            // This puts the header back if the run stopped before the press that restores it, so
            // later tests still find the file beside the program.
            if (File.Exists(kept))
                File.Move(kept, header);
        }
        // Each sensor must reach the acquired status after its failed first capture.
        Assert.Equal(new[] { "已获取", "已获取" }, seen);
    }

    [Fact]
    public void FaceSdk_StopsAtTheAuthorization()
    {
        string devices = TestSupport.NewDeviceDir();
        Directory.CreateDirectory(Path.Combine(devices, "camera"));
        TestSupport.Pattern(Color.Gray, 8, 640, 480).Save(Path.Combine(devices, "camera", "a.png"), ImageFormat.Png);
        Ui.Run(() =>
        {
            List<string> messages = new List<string>();
            // An OK answer is set up before each call because each call that stops at the
            // authorization check shows one message box; its text is collected into messages.
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.getRLXX());
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.getKsZW3());
            // Two messages, one from getRLXX and one from getKsZW3, and each must contain "没有授权".
            Assert.Equal(2, messages.Count);
            Assert.All(messages, m => Assert.Contains("没有授权", m));
        });
        Assert.False(FaceFeatureCom.Compare(new byte[256], new byte[256]));
    }

    [Fact]
    public void BorderlessStart_KeepsTheWindowStyle()
    {
        TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            // The borderless setting must be in place before MainWin is constructed, and the
            // finally block restores it even if an assertion fails.
            Config.config.ishidewinborder = "1";
            try
            {
                MainWin win = new MainWin();
                Assert.Equal(FormBorderStyle.None, win.FormBorderStyle);
                // GetWindowLong with index -16 reads the window style. Masking with both bits and
                // comparing to the same mask passes only when both bits are still set after the
                // border is removed.
                Assert.Equal(0x00080000 | 0x00020000, MainWin.GetWindowLong(new System.Runtime.InteropServices.HandleRef(win, win.Handle), -16) & (0x00080000 | 0x00020000));
            }
            finally
            {
                Config.config.ishidewinborder = Config.config.Model["ishidewinborder"];
            }
        });
    }
}
