/*
 * Runs the main window's loginDPT, uploadFile and downloadFile against an HTTP server started
 * in-process on a random local port. Server() starts the server once and caches its address in
 * static fields, so every test in the class shares one server and one store directory. Uploads
 * take comma-separated ids made by UploadUtil.SaveLocalFile and return JSON items. Failures show a
 * message box and return an empty string; the tests answer these and collect their text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win.BLL;
using Xunit;

/// <summary>Login, upload and download through the main window against the stand-in server.</summary>
public class UploadTests
{
    /// <summary>
    /// This stays null until the first Server() call, which is what lets every later call reuse the
    /// running listener.
    /// </summary>
    static string server;
    /// <summary>
    /// This is the server's data directory, holding users.txt; uploaded files land in its files
    /// folder.
    /// </summary>
    static string store;

    /// <summary>The stand-in server on a port of this machine, with the user admin/123456.</summary>
    static string Server()
    {
        if (server == null)
        {
            store = TestSupport.NewDir();
            File.WriteAllLines(Path.Combine(store, "users.txt"), new[] { "admin=123456" });
            HttpListener listener = new HttpListener();
            // The port falls in 19000..19999; for example, Next returning 42 gives 19042. If the
            // port is already in use, listener.Start throws.
            int port = 19000 + new Random().Next(1000);
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Because the serving thread is a background thread, its endless loop does not keep
            // the test process alive after the tests finish.
            new Thread(() => new WebServer.Program(store).Serve(listener)) { IsBackground = true }.Start();
            server = "http://127.0.0.1:" + port;
        }
        return server;
    }

    [Fact]
    public void LoginUploadAndDownload_GoThroughTheServerInOneSession()
    {
        string url = Server();
        Ui.Run(() =>
        {
            string first = UploadUtil.SaveLocalFile(new byte[] { 1, 2, 3 });
            string second = UploadUtil.SaveLocalFile(new byte[] { 4, 5 });
            // Login comes first so the upload that follows in the same session is accepted for
            // admin.
            Ui.Win.loginDPT(url + "/login", "username=admin&password=123456");
            List<BaseDataModel> items = WebTools.ConvertFromJsonStr(Ui.Win.uploadFile("0", url + "/upload", first + "," + second));
            // The items come back in the same order as the ids were given.
            Assert.Equal(new[] { first, second }, items.ConvertAll(i => i.GetValueStr("local_id")).ToArray());
            // The upload_id names the stored file under the store's files folder, so its bytes can
            // be compared directly.
            string stored = Path.Combine(store, "files", items[1].GetValueStr("upload_id"));
            Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(stored));

            string target = Path.Combine(TestSupport.NewDir(), "copy.bin");
            // The save dialog is answered through non-public FileDialog fields looked up by name.
            // The target path is typed in and Save is pressed, so downloadFile writes there.
            Ui.OnDialog(f => f.GetType().Name == "DialogForm", f =>
            {
                // The file name typed into the dialog, then its Save button.
                FileDialog dialog = Ui.Field<SaveFileDialog>(f, "owner");
                System.Reflection.BindingFlags own = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                ((Control)typeof(FileDialog).GetField("fileNameComboBox", own).GetValue(dialog)).Text = target;
                ((Button)typeof(FileDialog).GetField("openSaveButton", own).GetValue(dialog)).PerformClick();
            });
            // downloadFile returns "1" on success, and the downloaded bytes must equal those
            // uploaded second.
            Assert.Equal("1", Ui.Win.downloadFile(url + items[1].GetValueStr("upload_path"), "copy.bin"));
            Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(target));
        });
    }

    [Fact]
    public void UploadInTestMode_SendsNothingAndKeepsTheLocalFiles()
    {
        Ui.Run(() =>
        {
            string id = UploadUtil.SaveLocalFile(new byte[] { 9 });
            // Mode "1" is used with an address nothing listens on. The item still comes back, with
            // upload_id equal to the local id and upload_path equal to the local file path.
            BaseDataModel item = WebTools.ConvertFromJsonStr(Ui.Win.uploadFile("1", "http://127.0.0.1:1/upload", id))[0];
            Assert.Equal(id, item.GetValueStr("upload_id"));
            Assert.Equal(UploadUtil.GetLocalFileName(id), item.GetValueStr("upload_path"));
            // A blank id list yields an empty string in mode "1".
            Assert.Equal("", Ui.Win.uploadFile("1", "", " "));
        });
    }

    [Fact]
    public void Upload_ShowsWhyTheServerRefusedAndCompletesNothing()
    {
        string url = Server();
        Ui.Run(() =>
        {
            string id = UploadUtil.SaveLocalFile(new byte[] { 7 });
            List<string> messages = new List<string>();
            // The server's own answer: flag "0" and its message.
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.uploadFile("0", url + "/login", id));
            // A server that answers nothing: the window's own listener serving an empty file.
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            // getLocalUrl serves a freshly saved empty file, so the upload gets a response with no
            // content.
            Assert.Equal("", Ui.Win.uploadFile("0", Ui.Win.getLocalUrl(UploadUtil.SaveLocalFile(new byte[0])), id));
            // No server at all.
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.uploadFile("0", "http://127.0.0.1:1/upload", id));
            // The messages follow the call order. Only the prefix of the third is checked, since
            // the rest depends on the connection error.
            Assert.Equal("上传文件失败：用户名或密码错误", messages[0]);
            Assert.Equal("上传文件失败：无上传返回信息", messages[1]);
            Assert.StartsWith("上传文件失败：", messages[2]);
            Assert.Equal(3, messages.Count);
        });
    }
}
