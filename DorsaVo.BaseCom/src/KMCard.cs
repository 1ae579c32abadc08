/*
 * Reads and writes a contact card through SEL4428Reader. Every public method connects a fresh
 * reader, does its work and disposes the reader in finally. The card has a 32-byte serial area at
 * position 76 and a 71-byte "sfzmhm,sid," area at position 3, both gb2312 text. Every write first
 * goes through InitCardPwd.
 */
using System;
using System.Text;
using DorsaVo.BaseCom.Model;

namespace DorsaVo.BaseCom
{
	public class KMCard
    {
        /// <summary>
        /// The two-byte password submitted before every write. InitCardPwd also writes it to the
        /// card when only the fallback password is accepted.
        /// </summary>
        public static byte[] pwdBuffer = new byte[]
        {
            0x00,
            0x00
        };
        public static string ReadSn()
        {
            string cardsn = "";
            SEL4428Reader reader = GetReader();
            try
            {
                cardsn = ReadSn(reader);
            }
            catch (Exception error)
            {
                throw error;
            }
            finally
            {
                reader.Dispose();
            }
            return cardsn;
        }
        public static string InitSn()
        {
            string cardsn = "";
            SEL4428Reader reader = GetReader();
            try
            {
                InitCardPwd(reader);
                // The "N" format gives 32 hex digits with no hyphens, which encode to exactly the
                // 32 bytes ReadSn reads back from position 76.
                cardsn = Guid.NewGuid().ToString("N");
                byte[] snBuffer = Encoding.GetEncoding("gb2312").GetBytes(cardsn);
                WriteData(reader, snBuffer, 76);
            }
            catch (Exception error)
            {
                throw error;
            }
            finally
            {
                reader.Dispose();
            }
            return cardsn;
        }
        public static void WriteUserInfo(string sfzmhm, string sid)
        {
            string data = string.Format("{0},{1},", sfzmhm, sid);
            byte[] buffer = Encoding.GetEncoding("gb2312").GetBytes(data);
            // The limit equals the 71 bytes ReadUserInfo reads from position 3. For example, an
            // 18-character sfzmhm and a 10-character sid take 18+1+10+1 = 30 bytes.
            if (buffer.Length > 71)
            {
                throw new Exception("输入数据串太长");
            }
            else
            {
                SEL4428Reader reader = GetReader();
                try
                {
                    InitCardPwd(reader);
                    WriteData(reader, buffer, 3);
                }
                catch (Exception error)
                {
                    throw error;
                }
                finally
                {
                    reader.Dispose();
                }
            }
        }
        public static BaseDataModel ReadCardInfo()
        {
            BaseDataModel data = new BaseDataModel();
            string dataStr = "";
            SEL4428Reader reader = GetReader();
            try
            {
                dataStr = ReadSn(reader);
                data.SetColumnValue("sn", dataStr);
                dataStr = ReadUserInfo(reader);
                // Only the first two comma-separated parts are kept; anything after the second
                // comma, including the rest of the read area, is dropped.
                string[] strs = dataStr.Split(new char[]
				{
					','
				});
                if (strs.Length < 2)
                {
                    throw new Exception("读取卡片信息失败");
                }
                data.SetColumnValue("sfzmhm", strs[0]);
                data.SetColumnValue("sid", strs[1]);
            }
            catch (Exception error)
            {
                throw error;
            }
            finally
            {
                reader.Dispose();
            }
            return data;
        }
        private static SEL4428Reader GetReader()
        {
            SEL4428Reader reader = new SEL4428Reader();
            bool suc = reader.Connect();
            if (!suc)
            {
                throw new Exception("连接卡片设备失败");
            }
            return reader;
        }
        private static string ReadSn(SEL4428Reader reader)
        {
            string cardsn = "";
            bool suc = reader.Read(0, 76, 32, out cardsn);
            if (!suc)
            {
                throw new Exception("读取卡片信息失败");
            }
            return cardsn;
        }
        private static string ReadUserInfo(SEL4428Reader reader)
        {
            string userinfo = "";
            bool suc = reader.Read(0, 3, 71, out userinfo);
            if (!suc)
            {
                throw new Exception("读取卡片信息失败");
            }
            return userinfo;
        }
        private static void InitCardPwd(SEL4428Reader reader)
        {
            // pwdBuffer is tried first. If it is rejected, 255,255 is submitted, and if that is
            // accepted pwdBuffer is written with Write(pwdBuffer, 3, 254). Any failure along this
            // chain throws.
            bool suc = reader.Submit(pwdBuffer);
            if (!suc)
            {
                suc = reader.Submit(new byte[]
				{
					255,
					255
				});
                if (suc)
                {
                    suc = reader.Write(pwdBuffer, 3, 254);
                }
            }
            if (!suc)
            {
                throw new Exception("初始化卡片失败");
            }
        }
        private static void WriteData(SEL4428Reader reader, byte[] buffer, int bLo)
        {
            // Write takes 0 as its second argument and the target position as its third, matching
            // positions 76 and 3 used by the reads.
            bool suc = reader.Write(buffer, 0, bLo);
            if (!suc)
            {
                throw new Exception("写入卡片信息失败");
            }
        }
    }
}
