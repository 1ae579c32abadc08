/*
 * Drives the shared library's settings file, XML and JSON conversion, hashing and encryption,
 * data-table building, file and packet helpers and start-up splash through their public calls, and
 * checks the results. Each test stands alone: files go into fresh folders from TestSupport.NewDir,
 * and the one network test starts its own HttpListener on a random local port, with a thread that
 * answers a single request. Chinese text appears throughout to check that non-ASCII values survive
 * the gb2312 settings file, URL escaping, XML escaping and serialization.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using DorsaVo.BaseUtil;
using Xunit;

/// <summary>DorsaVo.BaseCom: settings, data model, utilities.</summary>
public class BaseComTests
{
    [Fact]
    public void ConfigModel_SavesAndLoadsPlainAndEncryptedFiles()
    {
        string fn = Path.Combine(TestSupport.NewDir(), "config.txt");
        // Saves a plain file first, then checks that the line is written as name,description=value
        // in gb2312 and that it reads back with its description.
        ConfigModel plain = new ConfigModel { ConfigFn = fn };
        plain.AddColumn(new ColumnValueInfo("title", "考试系统", "窗口标题"));
        plain["weburl"] = "test.html";
        plain.Save();
        Assert.Contains("title,窗口标题=考试系统", File.ReadAllText(fn, Encoding.GetEncoding("gb2312")));

        ConfigModel read = new ConfigModel();
        read.Load(fn);
        Assert.Equal("考试系统", read["title"]);
        Assert.Equal("窗口标题", read.columnList.Find(c => c.Name == "title").Description);
        // A key that is not in the file reads as empty text, not null.
        Assert.Equal("", read["absent"]);

        // A plain file loaded in encrypted mode is read as it is, then saved encrypted.
        ConfigModel encrypted = new ConfigModel(true);
        encrypted.Load(fn);
        Assert.Equal("test.html", encrypted["weburl"]);
        // The key no longer shows in clear text, which proves that the encrypted Load rewrote the
        // file. The second encrypted instance then proves that the rewritten file reads back.
        Assert.DoesNotContain("weburl", File.ReadAllText(fn));
        ConfigModel again = new ConfigModel(true);
        again.Load(fn);
        Assert.Equal("考试系统", again["title"]);
    }

    [Fact]
    public void XmlInInfo_RoundTripsThroughItsText()
    {
        XmlInInfo info = new XmlInInfo { TagName = "Card" };
        // The value holds & and < to check escaping through ToString. Adding xm a second time must
        // leave one column holding the later value, so the count is 2, not 3.
        info.AddColumn("xm", "张三 & <李>");
        info.AddColumn("xm", "张三");
        info.AddColumn("Code", "110");
        XmlInInfo back = new XmlInInfo(info.ToString());
        Assert.Equal("Card", back.TagName);
        Assert.Equal("张三", back.GetValue("xm"));
        // Code was added with a capital letter but is found as code, so names are matched without
        // regard to case.
        Assert.Equal("110", back.GetValue("code"));
        Assert.Equal(2, back.ColumnValues.Count);
    }

    [Fact]
    public void PwdTools_HashesAndEncryptsBothWays()
    {
        // Compared with the well-known MD5 digest of abc, written as lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", PwdTools.MD5("abc"));
        string secret = PwdTools.Encrypt("a=中文", "k1");
        // The cipher text must be upper-case hex only, and decrypting it with a different key must
        // throw rather than return wrong text.
        Assert.Matches("^[0-9A-F]+$", secret);
        Assert.Equal("a=中文", PwdTools.Decrypt(secret, "k1"));
        Assert.ThrowsAny<Exception>(() => PwdTools.Decrypt(secret, "k2"));
    }

    [Fact]
    public void WebTools_JsonRoundTripKeepsNestingAndEncodesValues()
    {
        BaseDataModel child = new BaseDataModel();
        child.SetColumnValue("n", "1");
        BaseDataModel data = new BaseDataModel();
        data.SetColumnValue("Name", "张 三&=");
        data.SetColumnValue("list", new List<BaseDataModel> { child, child.Clone() });
        data.SetColumnValue("obj", child);
        string json = WebTools.ConvertToJsonStr(data);
        // Values are URL-encoded in the JSON, so no raw Chinese character may appear in the text.
        Assert.DoesNotContain("张", json);

        List<BaseDataModel> back = WebTools.ConvertFromJsonStr(json);
        // The single top-level object comes back as a list of one. Its keys are matched without
        // regard to case, so Name is read as name. The nested list and object keep their types, so
        // the casts hold.
        Assert.Single(back);
        Assert.Equal("张 三&=", back[0].GetValueStr("name"));
        Assert.Equal(2, ((List<BaseDataModel>)back[0]["list"]).Count);
        Assert.Equal("1", ((BaseDataModel)back[0]["obj"]).GetValueStr("n"));
        // One object without brackets is a list of one; text that is not JSON is no data.
        Assert.Single(WebTools.ConvertFromJsonStr("{\"a\":\"b\"}"));
        Assert.Empty(WebTools.ConvertFromJsonStr("not json"));
    }

    [Fact]
    public void WebTools_PostsFormAndReadsJsonReply()
    {
        HttpListener listener = new HttpListener();
        // Next(1000) gives a port from 18000 to 18999, which lessens clashes with another test
        // run. A port already in use makes Start throw.
        int port = 18000 + new Random().Next(1000);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        string posted = null;
        // Takes exactly one request, records its body and answers with a JSON list whose msg is
        // URL-encoded UTF-8. The test expects WebTools to decode it to the Chinese text.
        Thread server = new Thread(() =>
        {
            HttpListenerContext ctx = listener.GetContext();
            posted = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            byte[] reply = Encoding.UTF8.GetBytes("[{\"flag\":\"1\",\"msg\":\"%e6%88%90%e5%8a%9f\"}]");
            ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            ctx.Response.Close();
        });
        server.Start();
        List<BaseDataModel> result = WebTools.GetWebData_Utf8_Post_Json("http://127.0.0.1:" + port + "/login", "u=a&p=b");
        // Joining before the asserts makes sure that posted has been set by the server thread.
        server.Join();
        listener.Stop();
        Assert.Equal("u=a&p=b", posted);
        Assert.Equal("1", result[0].GetValueStr("flag"));
        Assert.Equal("成功", result[0].GetValueStr("msg"));
    }

    [Fact]
    public void BaseDataModel_ListToDataTableTakesColumnsFromFirstRow()
    {
        BaseDataModel a = new BaseDataModel();
        a.SetColumnValue("XM", "张三");
        a.SetColumnValue("age", 30);
        BaseDataModel b = new BaseDataModel();
        b.SetColumnValue("extra", "x");
        b.SetColumnValue("age", 40);
        b.SetColumnValue("xm", "李四");
        // Columns come from the first row only. They are named in lower case in that row's order
        // and take the type of its values, so age is int. Row b's extra key is dropped, while its
        // xm and age are found by name whatever their order or case.
        DataTable dt = BaseDataModel.ListToDataTable(new List<BaseDataModel> { a, b });
        Assert.Equal(new[] { "xm", "age" }, new[] { dt.Columns[0].ColumnName, dt.Columns[1].ColumnName });
        Assert.Equal(typeof(int), dt.Columns["age"].DataType);
        Assert.Equal("李四", dt.Rows[1]["xm"]);
        Assert.Equal(40, dt.Rows[1]["age"]);
        Assert.Equal(2, dt.Columns.Count);
        // An empty list gives a table with no columns.
        Assert.Empty(BaseDataModel.ListToDataTable(new List<BaseDataModel>()).Columns);
    }

    [Fact]
    public void FileTools_ConvertsImagesBase64HexAndObjects()
    {
        // The round trip must keep the 200 by 200 size the test expects. Bytes that are not an
        // image give null rather than an exception, and null or empty input gives null or empty
        // text instead of throwing.
        byte[] jpeg = FileTools.ConvertImageToBuffer(TestSupport.Pattern(Color.Red, 10));
        Image back = FileTools.ConvertBufferToImage(jpeg);
        Assert.Equal(new Size(200, 200), back.Size);
        Assert.Null(FileTools.ConvertBufferToImage(new byte[] { 1, 2, 3 }));
        Assert.Null(FileTools.ConvertImageToBuffer(null));
        Assert.Equal(jpeg, FileTools.ConvertFromBase64Str(FileTools.ConvertToBase64Str(jpeg)));
        Assert.Null(FileTools.ConvertFromBase64Str(""));
        Assert.Equal("", FileTools.ConvertToBase64Str(null));
        // Hex text may hold spaces and lower-case digits, so FF 01 a0 gives the bytes 0xFF, 0x01
        // and 0xA0.
        Assert.Equal(new byte[] { 0xFF, 0x01, 0xA0 }, FileTools.ConvertToHexByte("FF 01 a0"));

        string fn = Path.Combine(TestSupport.NewDir(), "obj.bin");
        FileTools.Serializ(new List<string> { "a", "中" }, fn);
        // DeSerializ returns object, so the cast is needed before comparing the lists.
        Assert.Equal(new List<string> { "a", "中" }, (List<string>)FileTools.DeSerializ(fn));
    }

    [Fact]
    public void FileTools_PacketsFolderAndRefusesPathsOutsideTarget()
    {
        string from = TestSupport.NewDir();
        // Files sit at the top: the packet's header splits a file's name from its length at '/',
        // which is a folder separator too under Mono.
        Directory.CreateDirectory(Path.Combine(from, "sub", "empty"));
        File.WriteAllText(Path.Combine(from, "a.txt"), "AAA");
        File.WriteAllBytes(Path.Combine(from, "b.bin"), new byte[] { 1, 2, 3, 4, 5 });
        string packet = Path.Combine(TestSupport.NewDir(), "p.pkt");
        // Packs the folder into one file and unpacks it in a new place. Both the file contents and
        // the empty nested folder must come back.
        FileTools.PacketFromDir(from, packet);

        string to = Path.Combine(TestSupport.NewDir(), "out");
        FileTools.PacketToDir(packet, to);
        Assert.Equal("AAA", File.ReadAllText(Path.Combine(to, "a.txt")));
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Path.Combine(to, "b.bin")));
        Assert.True(Directory.Exists(Path.Combine(to, "sub", "empty")));

        // Builds a packet by hand: a four-byte length in the machine's byte order (from
        // BitConverter), then a header naming a path that climbs above the target.
        byte[] head = Encoding.UTF8.GetBytes("../evil|");
        string bad = Path.Combine(TestSupport.NewDir(), "bad.pkt");
        using (FileStream fs = File.Create(bad))
        {
            fs.Write(BitConverter.GetBytes(head.Length), 0, 4);
            fs.Write(head, 0, head.Length);
        }
        // Unpacking must throw InvalidDataException and must not create the folder outside the
        // target.
        Assert.Throws<InvalidDataException>(() => FileTools.PacketToDir(bad, to));
        Assert.False(Directory.Exists(Path.Combine(to, "..", "evil")));
    }

    [Fact]
    public void SysTools_AppSysInitClosesSplashAndPassesErrorsOn()
    {
        bool ran = false;
        // The work runs behind the splash, and AppSysInit returns true only after it ends, so ran
        // is already set when the call returns.
        Assert.True(SysTools.AppSysInit(() => { Thread.Sleep(200); ran = true; }));
        Assert.True(ran);
        // The work starts once a form is open; with other forms open it starts at once, so it
        // waits a little here for the splash to be up.
        InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => SysTools.AppSysInit(() => { Thread.Sleep(300); throw new InvalidOperationException("boom"); }));
        // The work's exception comes back out of AppSysInit with its type and message kept,
        // instead of a false result.
        Assert.Equal("boom", error.Message);
    }
}
