/*
 * Hosts DorsaVo.BaseCom's fingerprint and camera controls on real forms and drives them through
 * file-based devices. A finger press is a bitmap that appears in the device directory and is then
 * removed, and camera frames are image files in its camera folder. Enrolment, verification, the
 * no-device state and frame scaling are checked through the controls' status label, their
 * GetValues results and GetPicture.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DorsaVo.BaseCom.Control;
using Xunit;

/// <summary>DorsaVo.BaseCom's device controls on the sensor and camera stand-ins.</summary>
public class DeviceControlTests
{
    /// <summary>Puts a finger on the sensor and lifts it again.</summary>
    static void Press(string devices, Bitmap finger)
    {
        string path = Path.Combine(devices, "finger.bmp");
        finger.Save(path, ImageFormat.Bmp);
        // The file stays long enough for the sensor to see a press, then the wait after deleting
        // lets it see the lift before the next press.
        TestSupport.Pump(300);
        File.Delete(path);
        TestSupport.Pump(200);
    }

    [Fact]
    public void ZhiWenYi_ZK_EnrolsAFingerThenVerifiesIt()
    {
        string devices = TestSupport.NewDeviceDir();
        // Patterns 7 and 23 give two different fingers.
        Bitmap finger = TestSupport.Pattern(Color.Black, 7), other = TestSupport.Pattern(Color.Black, 23);
        using (Form form = new Form())
        {
            ZhiWenYi_ZK enrol = new ZhiWenYi_ZK();
            form.Controls.Add(enrol);
            form.Show();
            enrol.OpenSB();
            Assert.True(enrol.IsExitsZWY);
            Press(devices, finger);
            // After one press the control asks for the finger again, and three presses of the same
            // finger complete enrolment.
            Assert.Equal("再次输入1", Ui.FingerStatus(enrol));
            Press(devices, finger);
            Press(devices, finger);
            Assert.Equal("已获取", Ui.FingerStatus(enrol));
            byte[] template = (byte[])enrol.GetValues()["zw"];
            Assert.True(template.Length > 1);
            Assert.NotNull(enrol.GetValues()["photo"]);
            enrol.CloseSB();

            ZhiWenYi_ZK verify = new ZhiWenYi_ZK();
            form.Controls.Add(verify);
            // Compare mode and the template are set before the device opens, so the next press is
            // matched against the template.
            verify.SetCheckModel(true, template);
            verify.OpenSB();
            Press(devices, finger);
            Assert.Equal("比对成功", Ui.FingerStatus(verify));
            Press(devices, other);
            Assert.Equal("比对失败", Ui.FingerStatus(verify));
            verify.CloseSB();
        }
    }

    [Fact]
    public void ZhiWenYi_ZK_EnrolmentOfMixedFingersStartsOver()
    {
        string devices = TestSupport.NewDeviceDir();
        using (Form form = new Form())
        {
            ZhiWenYi_ZK enrol = new ZhiWenYi_ZK();
            form.Controls.Add(enrol);
            form.Show();
            enrol.OpenSB();
            Press(devices, TestSupport.Pattern(Color.Black, 7));
            Press(devices, TestSupport.Pattern(Color.Black, 7));
            // A third press of another finger fails the enrolment, which starts again from the
            // first press.
            Press(devices, TestSupport.Pattern(Color.Black, 23));
            Assert.Equal("失败,重新输入", Ui.FingerStatus(enrol));
            for (int i = 0; i < 3; i++)
                Press(devices, TestSupport.Pattern(Color.Black, 23));
            Assert.Equal("已获取", Ui.FingerStatus(enrol));
            // Three fresh presses of finger 23 give a 256-byte template.
            Assert.Equal(256, ((byte[])enrol.GetValues()["zw"]).Length);
            enrol.CloseSB();
        }
    }

    [Fact]
    public void ZhiWenYi_ZK_WithoutDeviceShowsNoDevice()
    {
        Environment.SetEnvironmentVariable("SELTALIO_DEVICES", null);
        ZhiWenYi_ZK zwy = new ZhiWenYi_ZK();
        zwy.OpenSB();
        Assert.False(zwy.IsExitsZWY);
        // With no device the status label reads the no-device text and the device flag stays
        // false.
        Assert.Equal("无设备", zwy.Controls.Find("labStatus", true)[0].Text);
    }

    [Fact]
    public void UsbCamera3_ShowsTheCameraFrames()
    {
        string devices = TestSupport.NewDeviceDir();
        using (Form form = new Form())
        {
            UsbCamera3 camera = new UsbCamera3();
            form.Controls.Add(camera);
            form.Show();
            // There is no camera folder yet, so opening fails; once the folder holds a frame, it
            // succeeds.
            Assert.False(camera.OpenSB());
            Directory.CreateDirectory(Path.Combine(devices, "camera"));
            new Bitmap(TestSupport.Pattern(Color.Red, 5, 640, 480)).Save(Path.Combine(devices, "camera", "a.png"), ImageFormat.Png);
            Assert.True(camera.OpenSB());
            Image frame = null;
            // Frames arrive while messages are pumped, so GetPicture is polled until one comes.
            Assert.True(TestSupport.PumpUntil(() => (frame = camera.GetPicture(1)) != null));
            Assert.Equal(new Size(640, 480), frame.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)frame).GetPixel(2, 2).ToArgb());
            // Scaled to the control's visible part, and stretched to its size.
            Assert.Equal(camera.Size, camera.GetPicture(3).Size);
            camera.CloseSB();
            // After closing, no frame is given.
            Assert.Null(camera.GetPicture(1));
        }
    }
}
