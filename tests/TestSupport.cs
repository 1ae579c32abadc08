using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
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

/// <summary>
/// The program's UI thread for the tests: one thread with a message loop, on which every test of
/// the main window runs, so dialogs and Invoke behave as in the program.
/// </summary>
static class Ui
{
    private static Form host;
    private static SELTALIO.Win.MainWin win;
    private static Exception failure;

    [System.Runtime.InteropServices.DllImport("libc")]
    private static extern void _exit(int status);

    /// <summary>
    /// The main window's file listener thread, when Mono aborts it at exit, reports through the
    /// window, whose thread has ended, and waits forever; the program never meets this because
    /// closing its window ends the process. So the test run ends the process the same way, with
    /// the runner's exit code, once the runner is done.
    /// </summary>
    static Ui()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => _exit(Environment.ExitCode);
    }

    /// <summary>Runs the action on the UI thread and passes its exception on.</summary>
    public static void Run(Action action)
    {
        if (host == null)
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                host = new Form();
                IntPtr handle = host.Handle;
                CloseForgottenMessageBoxes();
                // An assertion that fails inside a dialog's handler ends the dialogs it is in and
                // fails the test.
                Application.ThreadException += (s, e) =>
                {
                    failure = failure ?? e.Exception;
                    foreach (Form f in new System.Collections.Generic.List<Form>(Application.OpenForms.Cast<Form>()))
                        if (f != host && f != win)
                            f.Close();
                };
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
        }
        Exception error = null;
        failure = null;
        host.Invoke((Action)(() =>
        {
            // The window first: its start clears temps/, where the tests keep local files.
            try { Win.Activate(); action(); }
            catch (Exception ex) { error = ex; }
        }));
        error = failure ?? error;
        if (error != null)
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>
    /// A message box that no test answers within 15 seconds is cancelled, so a test that meets
    /// one it did not expect fails instead of hanging the run.
    /// </summary>
    private static void CloseForgottenMessageBoxes()
    {
        System.Collections.Generic.Dictionary<Form, Stopwatch> seen = new System.Collections.Generic.Dictionary<Form, Stopwatch>();
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                if (!f.Visible || f.GetType().Name != "MessageBoxForm")
                    continue;
                if (!seen.ContainsKey(f))
                    seen[f] = Stopwatch.StartNew();
                else if (seen[f].ElapsedMilliseconds > 15000)
                {
                    seen.Remove(f);
                    f.DialogResult = DialogResult.Cancel;
                    return;
                }
            }
        };
        timer.Start();
    }

    /// <summary>
    /// The main window as Program starts it, with config.txt beside the program; shown once and
    /// never closed (closing it ends the process).
    /// </summary>
    public static SELTALIO.Win.MainWin Win
    {
        get
        {
            if (win == null)
            {
                SELTALIO.Win.Config.Load(Path.Combine(Application.StartupPath, "config.txt"));
                win = new SELTALIO.Win.MainWin();
                win.Show();
                TestSupport.PumpUntil(() => win.getLocalUrl("x").StartsWith("http"));
            }
            return win;
        }
    }

    /// <summary>
    /// Runs act on the next shown form that matches, from the UI thread's message loop: the way
    /// to answer a modal dialog that the code under test opens.
    /// </summary>
    public static void OnDialog(Func<Form, bool> match, Action<Form> act)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        Stopwatch watch = Stopwatch.StartNew();
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms)
            {
                if (f.Visible && f != host && f != win && match(f))
                {
                    timer.Dispose();
                    act(f);
                    return;
                }
            }
            if (watch.ElapsedMilliseconds > 20000)
                timer.Dispose();
        };
        timer.Start();
    }

    public static void OnDialog<T>(Action<T> act) where T : Form
    {
        OnDialog(f => f is T, f => act((T)f));
    }

    /// <summary>Answers the next message box and returns nothing; its text lands in the list.</summary>
    public static void AnswerMessageBox(DialogResult answer, System.Collections.Generic.List<string> texts = null)
    {
        OnDialog(f => f.GetType().Name == "MessageBoxForm", f =>
        {
            if (texts != null)
                texts.Add(MessageText(f));
            f.DialogResult = answer;
        });
    }

    public static string MessageText(Form messageBox)
    {
        return (string)messageBox.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(messageBox);
    }

    /// <summary>Runs act from the message loop once the condition holds.</summary>
    public static void When(Func<bool> condition, Action act)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        Stopwatch watch = Stopwatch.StartNew();
        timer.Tick += (s, e) =>
        {
            if (condition())
            {
                timer.Dispose();
                act();
            }
            else if (watch.ElapsedMilliseconds > 20000)
                timer.Dispose();
        };
        timer.Start();
    }

    /// <summary>Runs the steps from the message loop, one every interval, as a person would.</summary>
    public static void Steps(int intervalMs, params Action[] steps)
    {
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = intervalMs };
        int next = 0;
        timer.Tick += (s, e) =>
        {
            if (next == steps.Length - 1)
                timer.Dispose();
            steps[next++]();
        };
        timer.Start();
    }

    /// <summary>
    /// Steps for Steps: each Bitmap is a finger put on the sensor of the device folder and lifted
    /// (held three steps, lifted two, as the sensors look every half second); each Action runs
    /// in its turn.
    /// </summary>
    public static Action[] Presses(string devices, params object[] fingersAndActions)
    {
        string path = Path.Combine(devices, "finger.bmp");
        System.Collections.Generic.List<Action> steps = new System.Collections.Generic.List<Action>();
        foreach (object o in fingersAndActions)
        {
            System.Drawing.Bitmap finger = o as System.Drawing.Bitmap;
            if (finger == null)
            {
                steps.Add((Action)o);
                continue;
            }
            steps.Add(() => finger.Save(path, System.Drawing.Imaging.ImageFormat.Bmp));
            steps.Add(() => { });
            steps.Add(() => { });
            steps.Add(() => File.Delete(path));
            steps.Add(() => { });
        }
        return steps.ToArray();
    }

    /// <summary>What the fingerprint reader inside the control says of the last reading.</summary>
    public static string FingerStatus(Control owner)
    {
        return owner.Controls.Find("labGetStatus", true)[0].Text;
    }

    /// <summary>A private field of a form, as its designer named it.</summary>
    public static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Clicks the named menu item or tool button of the form.</summary>
    public static void Menu(object form, string name)
    {
        Field<ToolStripItem>(form, name).PerformClick();
    }

    /// <summary>Clicks the named button of the form.</summary>
    public static void Click(Control form, string name)
    {
        ((Button)form.Controls.Find(name, true)[0]).PerformClick();
    }
}
