/*
 * Exercises print templates through the main window: designing a template, previewing it and
 * printing it with the page's JSON rows. The designer and the preview are answered by handlers
 * registered before the window call. The designer handler writes the template's text and saves it
 * to the printmodel file; the preview handler collects the rendered lines, which the test polls
 * for because they arrive after the call returns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

/// <summary>Print templates through the main window and the report stand-in.</summary>
public class PrintTests
{
    const string Person = "[{\"xm\":\"张三\",\"sfzmhm\":\"110101199001011234\"}]";

    static string Template(string name)
    {
        return Path.Combine(Application.StartupPath, "printmodel", name + ".frx");
    }

    /// <summary>Answers the designer: the texts, one a line, then Save to the template file.</summary>
    static void Design(string name, Action then, params string[] texts)
    {
        // Handles the next window named Designer: it sets the file name and text lines, saves,
        // closes, and only then runs the follow-up action.
        Ui.OnDialog(f => f.Name == "Designer", f =>
        {
            f.Controls.Find("fileName", true)[0].Text = Template(name);
            ((TextBox)f.Controls.Find("texts", true)[0]).Lines = texts;
            Ui.Click(f, "save");
            f.Close();
            then();
        });
    }

    /// <summary>The lines of the next preview, closing it.</summary>
    static List<string> Preview()
    {
        List<string> lines = new List<string>();
        // The list is filled when the preview opens, after this method returns, so callers poll
        // its count.
        Ui.OnDialog(f => f.Name == "Preview", f =>
        {
            lines.AddRange(((TextBox)f.Controls.Find("page", true)[0]).Lines);
            f.Close();
        });
        return lines;
    }

    [Fact]
    public void DesignViewAndPrint_FillTheTemplateFromThePagesData()
    {
        string devices = TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            File.Delete(Template("t1"));
            // Yes answers the question about creating the missing template, which leads to the
            // designer.
            Ui.AnswerMessageBox(DialogResult.Yes);
            Design("t1", () => { }, "姓名：[table01.xm]", "证件号：[table01.sfzmhm]");
            Ui.Win.printModelDesign1("t1", Person);
            Assert.True(TestSupport.PumpUntil(() => File.Exists(Template("t1"))));
            // The saved template declares the columns of the page's data.
            Assert.Contains("Column Name=\"sfzmhm\"", File.ReadAllText(Template("t1")));

            List<string> lines = Preview();
            Ui.Win.printView("t1", Person);
            Assert.True(TestSupport.PumpUntil(() => lines.Count > 0));
            Assert.Equal(new[] { "姓名：张三", "证件号：110101199001011234" }, lines);

            Ui.Win.print("t1", Person);
            // Printing writes each page as a PNG into the printer folder; there is exactly one
            // here.
            string[] printed = Directory.GetFiles(Path.Combine(devices, "printer"), "*.png");
            Assert.Single(printed);
            using (Bitmap page = new Bitmap(printed[0]))
                Assert.True(page.Height >= 200);
        });
    }

    [Fact]
    public void Template_FieldsRepeatPerRowAndTakeTheirOwnTable()
    {
        TestSupport.NewDeviceDir();
        Ui.Run(() =>
        {
            // A missing template opens the designer with the page's tables.
            File.Delete(Template("t2"));
            Ui.AnswerMessageBox(DialogResult.Yes);
            // The view then says there was no template.
            List<string> messages = new List<string>();
            // The OK answer is registered only after the designer saves, ready for the message the
            // view shows next.
            Design("t2", () => Ui.AnswerMessageBox(DialogResult.OK, messages), "[table01.xm] [table02.km]", "[table01.nope]", "照片：[table02.zp_buffer]");
            Ui.Win.printView2("t2", "[{\"xm\":\"甲\"},{\"xm\":\"乙\"}]", "[{\"km\":\"科目一\",\"zp_buffer\":\"AQID\"}]");
            Assert.True(TestSupport.PumpUntil(() => messages.Count == 1));
            Assert.Equal("无打印模版", messages[0]);
            Assert.True(File.Exists(Template("t2")));

            List<string> lines = Preview();
            Ui.Win.printView2("t2", "[{\"xm\":\"甲\"},{\"xm\":\"乙\"}]", "[{\"km\":\"科目一\",\"zp_buffer\":\"AQID\"}]");
            Assert.True(TestSupport.PumpUntil(() => lines.Count > 0));
            // Lines naming table01 repeat once per row (甲, 乙), and table02's single row fills each
            // of them. An unknown field stays as written, once per row. A _buffer field prints as
            // an image marker with its byte count.
            Assert.Equal(new[] { "甲 科目一", "乙 科目一", "[table01.nope]", "[table01.nope]", "照片：[image: 3 bytes]" }, lines);

            // Declining to create a template leaves none.
            File.Delete(Template("t3"));
            // No declines to create the template, so no designer opens.
            Ui.AnswerMessageBox(DialogResult.No);
            Ui.Win.printModelDesign("t3");
            Assert.False(File.Exists(Template("t3")));
        });
    }
}
