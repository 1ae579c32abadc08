/*
 * Reads and writes a contactless card through the static MwRfComCardReader. Each method connects,
 * loads the six-byte key pwdBuffer, selects the card with GetCard, works on its content and
 * disconnects in finally. Card data is "sfzmhm,sid,xm," in UTF-8, written starting at block 1 and
 * read back with GetContent(1, 5).
 */
using System;
using System.Text;
using DorsaVo.BaseCom.Model;

namespace DorsaVo.BaseCom
{
	public class KMCard_Rf
	{
		public static byte[] pwdBuffer = new byte[]
		{
			255,
			255,
			255,
			255,
			255,
			255
		};
		public static void WriteUserInfo(string sfzmhm, string sid, string xm)
		{
			// The trailing comma means well-formed content splits into at least four parts: three
			// fields plus whatever follows the last comma.
			string data = sfzmhm + "," + sid + "," + xm + ",";
			DorsaVo.BaseCom.Com.MwRfComCardReader.Connect();
			try
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.LoadKey(KMCard_Rf.pwdBuffer);
				DorsaVo.BaseCom.Com.MwRfComCardReader.GetCard();
				DorsaVo.BaseCom.Com.MwRfComCardReader.WriteContent(Encoding.UTF8.GetBytes(data), 1);
			}
			catch (Exception error)
			{
				throw error;
			}
			finally
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
			}
		}
		public static BaseDataModel ReadCardInfo2()
		{
			BaseDataModel data = new BaseDataModel();
			DorsaVo.BaseCom.Com.MwRfComCardReader.Connect();
			try
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.LoadKey(KMCard_Rf.pwdBuffer);
				string sn = DorsaVo.BaseCom.Com.MwRfComCardReader.GetCard();
				byte[] rbuffer = DorsaVo.BaseCom.Com.MwRfComCardReader.GetContent(1, 5);
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
				string cardinfo = Encoding.UTF8.GetString(rbuffer);
				string[] infos = cardinfo.Split(new char[]
				{
					','
				});
				// Unlike ReadCardInfo, this method does not throw on malformed content. Fewer than
				// four parts stores an empty "info", otherwise "info" holds the whole decoded
				// text, and "sn" is always set.
				if (infos.Length < 4)
				{
					cardinfo = "";
				}
				data.SetColumnValue("sn", sn);
				data.SetColumnValue("info", cardinfo);
			}
			catch (Exception error)
			{
				throw error;
			}
			finally
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
			}
			return data;
		}
		public static BaseDataModel ReadCardInfo()
		{
			BaseDataModel data = new BaseDataModel();
			DorsaVo.BaseCom.Com.MwRfComCardReader.Connect();
			try
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.LoadKey(KMCard_Rf.pwdBuffer);
				string sn = DorsaVo.BaseCom.Com.MwRfComCardReader.GetCard();
				byte[] rbuffer = DorsaVo.BaseCom.Com.MwRfComCardReader.GetContent(1, 5);
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
				string cardinfo = Encoding.UTF8.GetString(rbuffer);
				string[] infos = cardinfo.Split(new char[]
				{
					','
				});
				// For example, "A,B,C," splits into A, B, C and the trailing text, giving four
				// parts. Content with fewer than three commas throws instead.
				if (infos.Length < 4)
				{
					throw new Exception("读取卡片信息失败");
				}
				data.SetColumnValue("sn", sn);
				data.SetColumnValue("sfzmhm", infos[0]);
				data.SetColumnValue("sid", infos[1]);
				data.SetColumnValue("xm", infos[2]);
			}
			catch (Exception error)
			{
				throw error;
			}
			finally
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
			}
			return data;
		}
		public static string InitPassword()
		{
			DorsaVo.BaseCom.Com.MwRfComCardReader.Connect();
			try
			{
				// The six 255 bytes are loaded explicitly rather than through pwdBuffer. pwdBuffer
				// is then passed as both arguments of WritePassword, and the card's serial from
				// GetCard is returned.
				DorsaVo.BaseCom.Com.MwRfComCardReader.LoadKey(new byte[]
				{
					255,
					255,
					255,
					255,
					255,
					255
				});
				string sn = DorsaVo.BaseCom.Com.MwRfComCardReader.GetCard();
				DorsaVo.BaseCom.Com.MwRfComCardReader.WritePassword(KMCard_Rf.pwdBuffer, KMCard_Rf.pwdBuffer);
				return sn;
			}
			catch (Exception error)
			{
				throw error;
			}
			finally
			{
				DorsaVo.BaseCom.Com.MwRfComCardReader.DisConnect();
			}
		}
	}
}
