using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DorsaVo.BaseCom;
using DorsaVo.BaseCom.Com;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;
using SELTALIO.Win;
using SELTALIO.Win.BLL;
using Xunit;

/// <summary>ID card, contact card and RF card jobs on the native reader stand-ins.</summary>
public class CardTests
{
    /// <summary>
    /// Parses the JSON a window method returns and takes its first record.
    /// </summary>
    static BaseDataModel Json(string json)
    {
        return WebTools.ConvertFromJsonStr(json)[0];
    }

    /// <summary>A blank 1K RF card: its serial, and every sector's key A and key B FF.</summary>
    static string RfCard(string devices)
    {
        // 1024 bytes are 16 sectors of 4 blocks of 16 bytes, and the four serial bytes open block
        // 0.
        byte[] card = new byte[1024];
        new byte[] { 0xA1, 0xB2, 0xC3, 0xD4 }.CopyTo(card, 0);
        // A sector's last block is its trailer, at byte (s*4+3)*16, so sector 1's trailer is block
        // 7 at byte 112. Its first six and last six bytes are the keys set to FF.
        for (int s = 0; s < 16; s++)
            new byte[] { 255, 255, 255, 255, 255, 255, 0xFF, 0x07, 0x80, 0x69, 255, 255, 255, 255, 255, 255 }.CopyTo(card, (s * 4 + 3) * 16);
        string fn = Path.Combine(devices, "cardrf.bin");
        File.WriteAllBytes(fn, card);
        return fn;
    }

    [Fact]
    public void IdCard_GivesTheCardsFieldsAndPhoto()
    {
        string devices = TestSupport.NewDeviceDir();
        File.WriteAllLines(Path.Combine(devices, "idcard.txt"), new[] { "name=张三", "sex=男", "nation=汉", "birthday=19900101", "address=北京市东城区", "idcode=110101199001011234", "department=公安局", "startdate=20200101", "enddate=20300101", "appaddress=" });
        TestSupport.Pattern(Color.Gray, 4, 102, 126).Save(Path.Combine(devices, "idcard.bmp"), ImageFormat.Bmp);
        Ui.Run(() =>
        {
            // The reader type is set before reading, because the window picks the ID card reader
            // from this setting.
            Config.config.sfzdkq_type = "2";
            BaseDataModel person = Json(Ui.Win.getSfzInfo());
            Assert.Equal("张三", person.GetValueStr("name"));
            // The 19900101 written in the card file comes back with dashes.
            Assert.Equal("1990-01-01", person.GetValueStr("birthday"));
            Assert.Equal("110101199001011234", person.GetValueStr("idcode"));
            // The card photo is saved to a local file named by photo_local_id, and its size
            // matches the 102×126 bitmap written above.
            using (Image photo = FileTools.ImageFromFile(UploadUtil.GetLocalFileName(person.GetValueStr("photo_local_id"))))
                Assert.Equal(new Size(102, 126), photo.Size);
            Assert.Equal("110101199001011234", Json(Ui.Win.getSfzmhm()).GetValueStr("idcode"));
            Assert.Equal("1", Json(Ui.Win.getSfzmhm()).GetValueStr("flag"));

            // Without the text file no card is found: the window shows a message (answered OK
            // here), returns an empty string, and reports flag 0.
            File.Delete(Path.Combine(devices, "idcard.txt"));
            List<string> messages = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.getSfzInfo2());
            Assert.Equal("未获取到身份证信息，请检查……", messages[0]);
            Assert.Equal("0", Json(Ui.Win.getSfzmhm()).GetValueStr("flag"));
        });
    }

    [Fact]
    public void ContactCard_InitWriteAndReadBack()
    {
        string devices = TestSupport.NewDeviceDir();
        // No card4428.psc is written here; the init call below creates it.
        File.WriteAllBytes(Path.Combine(devices, "card4428.bin"), Enumerable.Repeat((byte)0xFF, 1024).ToArray());
        Ui.Run(() =>
        {
            // A new card's PSC is FF FF: the first try with 00 00 fails, FF FF opens it and sets 00 00.
            string sn = Json(Ui.Win.initCardSN()).GetValueStr("sn");
            Assert.Equal(32, sn.Length);
            // The file holds the two PSC bytes and then a third byte, which the next test sees
            // count down on a wrong PSC.
            Assert.Equal(new byte[] { 0, 0, 8 }, File.ReadAllBytes(Path.Combine(devices, "card4428.psc")));
            Assert.Equal(sn, Json(Ui.Win.getCardSN()).GetValueStr("sn"));
            Assert.Equal("1", Ui.Win.writeCardInfo("110101199001011234", "S001"));
            BaseDataModel info = Json(Ui.Win.getCardInfo());
            Assert.Equal(new[] { sn, "110101199001011234", "S001" }, new[] { info.GetValueStr("sn"), info.GetValueStr("sfzmhm"), info.GetValueStr("sid") });
            // User data starts at byte 3 as comma-separated fields ending in a comma: 18 + 1 + 4 +
            // 1 = 24 bytes.
            Assert.Equal("110101199001011234,S001,", Encoding.ASCII.GetString(File.ReadAllBytes(Path.Combine(devices, "card4428.bin")), 3, 24));
            // Up to 71 bytes of user data come back whole.
            string sid = new string('7', 50);
            // A 50-character sid makes 18 + 1 + 50 + 1 = 70 bytes, which is within the limit.
            Assert.Equal("1", Ui.Win.writeCardInfo("110101199001011234", sid));
            Assert.Equal(sid, Json(Ui.Win.getCardInfo()).GetValueStr("sid"));

            List<string> messages = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            // 70 + 1 + 4 + 1 = 76 bytes is too long, so the write returns 0 and shows the first
            // message.
            Assert.Equal("0", Ui.Win.writeCardInfo(new string('1', 70), "S001"));
            File.Delete(Path.Combine(devices, "card4428.bin"));
            // The second box gets its own answer, registered only once the first message is in.
            // Deleting the card file makes the next connection fail.
            Ui.When(() => messages.Count == 1, () => Ui.AnswerMessageBox(DialogResult.OK, messages));
            Assert.Equal("", Ui.Win.getCardSN());
            Assert.Equal(new[] { "输入数据串太长", "连接卡片设备失败" }, messages);
        });
    }

    [Fact]
    public void ContactCard_AWrongPscCountsDownAndLocksTheCard()
    {
        string devices = TestSupport.NewDeviceDir();
        File.WriteAllBytes(Path.Combine(devices, "card4428.bin"), new byte[1024]);
        // The PSC is 12 34 with one try left, so the PSCs the init call tries cannot open the
        // card.
        File.WriteAllBytes(Path.Combine(devices, "card4428.psc"), new byte[] { 0x12, 0x34, 1 });
        List<string> messages = new List<string>();
        Ui.Run(() =>
        {
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.initCardSN());
        });
        // Checked after Ui.Run returns, when the collected message is in.
        Assert.Equal("初始化卡片失败", messages[0]);
        // The failed try used up the last count, leaving 0.
        Assert.Equal(0, File.ReadAllBytes(Path.Combine(devices, "card4428.psc"))[2]);
        SEL4428Reader reader = new SEL4428Reader();
        Assert.True(reader.Connect());
        // With no tries left, even the right PSC is refused, and so is a write.
        Assert.False(reader.Submit(new byte[] { 0x12, 0x34 }));
        Assert.False(reader.Write(new byte[] { 1 }, 0, 10));
        // The card refuses a read past its end with a status word.
        string past;
        Assert.False(reader.Read(3, 250, 10, out past));
        reader.Dispose();
    }

    [Fact]
    public void RfCard_InitWriteAndReadBackAcrossSectors()
    {
        string devices = TestSupport.NewDeviceDir();
        string card = RfCard(devices);
        Ui.Run(() =>
        {
            // The four serial bytes come back in hex, followed by 00.
            Assert.Equal("A1B2C3D400", Json(Ui.Win.initCard_Rf()).GetValueStr("sn"));
            // 60 bytes: four blocks, one more than a sector's three data blocks.
            string name = new string('名', 10) + "ABC";
            Assert.Equal("1", Ui.Win.writeCardInfo_Rf("110101199001011234", "S00001", name));
            BaseDataModel info = Json(Ui.Win.getCardInfo_Rf());
            Assert.Equal(new[] { "110101199001011234", "S00001", name }, new[] { info.GetValueStr("sfzmhm"), info.GetValueStr("sid"), info.GetValueStr("xm") });
            Assert.StartsWith("110101199001011234,S00001," + name + ",", Json(Ui.Win.getCardInfo2_Rf()).GetValueStr("info"));
            // The trailer of sector 1 is untouched: block 7 still holds its keys.
            Assert.Equal(255, File.ReadAllBytes(card)[7 * 16]);

            // A sector whose key differs fails as the reader reports it.
            byte[] bytes = File.ReadAllBytes(card);
            // Sector 2's trailer is block 11 at byte 176. Changing the first byte of its key A
            // makes authentication in that sector fail.
            bytes[(2 * 4 + 3) * 16] = 0x11;
            File.WriteAllBytes(card, bytes);
            List<string> messages = new List<string>();
            Ui.AnswerMessageBox(DialogResult.OK, messages);
            Assert.Equal("", Ui.Win.getCardInfo_Rf());
            // The message ends in 2, the sector whose key was changed.
            Assert.Equal("验证读取卡片密码失败2", messages[0]);
        });
    }

    [Fact]
    public void RfCard_WithTooFewFieldsIsNotRead()
    {
        string devices = TestSupport.NewDeviceDir();
        RfCard(devices);
        // The blank card holds no fields, so ReadCardInfo2 gives an empty info while ReadCardInfo
        // throws.
        Assert.Equal("", KMCard_Rf.ReadCardInfo2().GetValueStr("info"));
        Exception error = Assert.Throws<Exception>(() => KMCard_Rf.ReadCardInfo());
        Assert.Equal("读取卡片信息失败", error.Message);
        // With the device directory variable cleared, the reader cannot connect and a different
        // message is thrown.
        Environment.SetEnvironmentVariable("SELTALIO_DEVICES", null);
        Assert.Equal("设备连接失败!", Assert.Throws<Exception>(() => KMCard_Rf.ReadCardInfo()).Message);
    }
}
