using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Temporary folders, a device folder for the stand-ins, and a message pump for forms.</summary>
static class TestSupport
{
    public static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "seltalio-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Points the device stand-ins at a new, empty device folder.</summary>
    public static string NewDeviceDir()
    {
        string dir = NewDir();
        Environment.SetEnvironmentVariable("SELTALIO_DEVICES", dir);
        return dir;
    }

    /// <summary>Runs the message loop until the condition holds; false on time-out.</summary>
    public static bool PumpUntil(Func<bool> done, int timeoutMs = 5000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.ElapsedMilliseconds > timeoutMs)
                return false;
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    public static void Pump(int ms)
    {
        PumpUntil(() => false, ms);
    }

    /// <summary>An image of one colour with a pattern of stripes, so two seeds differ everywhere.</summary>
    public static Bitmap Pattern(Color color, int stripe, int width = 200, int height = 200)
    {
        Bitmap bmp = new Bitmap(width, height);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            using (Brush brush = new SolidBrush(color))
                for (int x = 0; x < width; x += 2 * stripe)
                    g.FillRectangle(brush, x, 0, stripe, height);
        }
        return bmp;
    }
}
