/*
 * Static helpers for files and images. They cover BinaryFormatter serialization to a file;
 * conversions between images, byte arrays, Base64 and hex strings; reading text and downloading
 * bytes; a timestamp watermark; and a simple archive format. PacketFromDir writes a
 * length-prefixed UTF-8 header that lists folders and files with their sizes, followed by the raw
 * file bytes in the same order. PacketToDir reads that header back, creates the folders and slices
 * the following bytes by the listed sizes. It routes every entry through CombineInsideDir so that
 * nothing lands outside the target folder.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;

namespace DorsaVo.BaseCom.Util
{
    public class FileTools
    {
        public static void Serializ(object SerialObject, string FilePath)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // FileMode.Create truncates an existing file, so the serialized graph replaces the old
            // contents.
            using (Stream ms = File.Open(FilePath, FileMode.Create))
            {
                serializer.Serialize(ms, SerialObject);
                ms.Close();
            }
        }

        public static object DeSerializ(string FilePath)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter serializer = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            // Reads exactly one object from the file; callers cast the result to the type they
            // expect.
            using (Stream ms = File.Open(FilePath, FileMode.Open))
            {
                object obj = serializer.Deserialize(ms);
                ms.Close();
                return obj;
            }
        }



        /// <summary>
        /// 从二进制转成图片
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static Image ConvertBufferToImage(byte[] buffer)
        {
            if (buffer == null || buffer.Length == 0)
            {
                return null;
            }
            System.IO.MemoryStream m = new System.IO.MemoryStream(buffer);
            Image ret = null;
            // Any decoding error is swallowed, so invalid data gives null just as empty input
            // does.
            try
            {
                Image img = Image.FromStream(m);
                // Image.FromStream needs its stream for as long as the image lives. The copy into
                // a new Bitmap no longer depends on the MemoryStream that is closed below.
                ret = new Bitmap(img);
                img.Dispose();
            }
            catch
            {
            }
            m.Close();
            return ret;
        }

        /// <summary>
        /// 读取图片文件
        /// </summary>
        /// <param name="fn"></param>
        /// <returns></returns>
        public static Image ImageFromFile(string fn)
        {
            if (fn == "")
            {
                return null;
            }
            // Image.FromFile keeps the file locked while the image exists, so the method copies it
            // to a Bitmap and disposes the original. An empty name returns null, but a missing
            // file makes FromFile throw.
            Image img = System.Drawing.Image.FromFile(fn);
            Bitmap ret = new System.Drawing.Bitmap(img);
            img.Dispose();
            return ret;
        }

        public static Image ImageFromURL(string imgurl)
        {
            if (imgurl == "")
            {
                return null;
            }
            return ConvertBufferToImage(BufferFromURL(imgurl));
        }

        public static byte[] BufferFromURL(string imgurl)
        {
            if (imgurl == "")
            {
                return null;
            }

            // A WebProxy with no address replaces the default proxy. DownloadData blocks until the
            // whole response has been read and throws on network or HTTP errors.
            System.Net.WebClient mywebclient = new System.Net.WebClient();
            System.Net.WebProxy myproxy = new System.Net.WebProxy();
            mywebclient.Proxy = myproxy;
            return mywebclient.DownloadData(imgurl);

        }
        /// <summary>
        /// 从图片转成二进制
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static byte[] ConvertImageToBuffer(Image img)
        {
            if (img == null)
            {
                return null;
            }
            System.IO.MemoryStream m = new System.IO.MemoryStream();
            // Always encodes as JPEG, whatever format the image was loaded from.
            img.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] ret = m.ToArray();
            m.Close();
            m.Dispose();
            return ret;
        }

        /// <summary>
        /// 从Base64字符串转换为二进制
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static byte[] ConvertFromBase64Str(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            // Malformed Base64 makes FromBase64String throw FormatException.
            return Convert.FromBase64String(str);
        }
        /// <summary>
        /// 从二进制到Base64字符串
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static string ConvertToBase64Str(byte[] buffer)
        {
            if (buffer == null)
            {
                return "";
            }
            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// 读取文件文本信息
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string ReadFileStr(string filename)
        {
            if (!File.Exists(filename))
            {
                return "";
            }
            string typestr = "";
            // FileShare.ReadWrite allows reading while another process has the file open for
            // writing. The whole text is read with StreamReader's default UTF-8 decoding and then
            // trimmed.
            using (FileStream fsread = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sw = new StreamReader(fsread))
                {
                    typestr = sw.ReadToEnd().Trim();
                    sw.Close();
                }
                fsread.Close();
            }
            return typestr;
        }



        /// <summary>
        /// 十六进制字符串转byte数组.
        /// </summary>
        /// <param name="hexString">A hex string, each two digit separated with ' '.</param>
        /// <returns></returns>
        public static byte[] ConvertToHexByte(string hexString)
        {
            // Spaces are dropped and an odd length gets a trailing 0. For example, 0A 1B gives
            // 0x0A 0x1B, and ABC becomes ABC0, giving 0xAB 0xC0. Non-hex characters make
            // Convert.ToByte throw.
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += "0";

            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return returnBytes;
        }

        /// <summary>
        /// 图片加水印当前时间
        /// </summary>
        /// <param name="img"></param>
        /// <returns></returns>
        public static Image ImageWaterMarkDateTime(Image img)
        {
            // Draws on the image passed in and returns that same instance, so the caller's image
            // is changed. Graphics.FromImage throws for indexed pixel formats.
            Graphics g = Graphics.FromImage(img);

            // Alpha 150 out of 255 makes the red text partly transparent; it is drawn 5 pixels
            // from the top-left corner.
            using (SolidBrush b = new SolidBrush(Color.FromArgb(150, Color.Red)))
            using (Font f = new Font("楷体", 15, FontStyle.Bold, GraphicsUnit.Pixel))
                g.DrawString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), f, b, 5, 5);
            g.Dispose();
            return img;
        }


        public static void PacketFromDir(string fromdir, string tofile)
        {
            // Removing trailing backslashes makes rootdirlength cover the folder plus exactly one
            // separator. Every stored path is then relative, so C:\src\a\b.txt becomes a\b.txt.
            fromdir = fromdir.TrimEnd('\\');
            int rootdirlength = fromdir.Length + 1;
            using (FileStream fs = new FileStream(tofile, FileMode.Create))
            {
                DirectoryInfo sdir = new DirectoryInfo(fromdir);
                string[] dirs = sdir.GetDirectories("*", SearchOption.AllDirectories).Select(_di => _di.FullName.Substring(rootdirlength)).ToArray();
                var files = sdir.GetFiles("*.*", SearchOption.AllDirectories);
                // Each file entry is the relative path, a slash, then the size in bytes. The slash
                // can serve as a separator because FullName paths on Windows use backslashes.
                string[] filelengths = files.Select(_fi => _fi.FullName.Substring(rootdirlength) + "/" + _fi.Length).ToArray();
                // Header layout: folders joined by *, then |, then file entries joined by *. For
                // example: sub|sub\a.txt/12*b.bin/3.
                string head = string.Join("*", dirs) + "|" + string.Join("*", filelengths);

                byte[] headbuffer = System.Text.Encoding.UTF8.GetBytes(head);

                // The header length is written as a 4-byte int in the machine's byte order, and
                // PacketToDir reads it back with BitConverter.
                fs.Write(BitConverter.GetBytes(headbuffer.Length), 0, 4);
                fs.Write(headbuffer, 0, headbuffer.Length);
                // File bytes follow the header back to back, in the order of files, with no
                // separators, so the sizes in the header are the only way to split them.
                for (int i = 0; i < files.Length; i++)
                {
                    byte[] buffer = File.ReadAllBytes(files[i].FullName);
                    fs.Write(buffer, 0, buffer.Length);
                }
            }
        }

        public static void PacketToDir(string fromfile, string todir)
        {
            if (!Directory.Exists(todir))
            {
                Directory.CreateDirectory(todir);
            }
            // The stream is read by setting absolute Position values rather than relying on
            // sequential reads.
            Stream str = new StreamReader(fromfile).BaseStream;
            int position = 0;
            byte[] buffer = new byte[4];
            str.Position = position;
            str.Read(buffer, 0, buffer.Length);

            int length = BitConverter.ToInt32(buffer, 0);
            position += buffer.Length;

            buffer = new byte[length];
            str.Position = position;
            str.Read(buffer, 0, buffer.Length);
            string header = Encoding.UTF8.GetString(buffer);
            string[] hs = header.Split('|');
            string[] dirs = hs[0].Split('*');
            string[] files = hs[1].Split('*');
            for (int i = 0; i < dirs.Length; i++)
            {
                string dirstr = dirs[i];
                if (dirstr == "")
                {
                    continue;
                }
                // Each folder is resolved against todir and rejected if it would leave it.
                dirstr = CombineInsideDir(todir, dirstr);
                if (!Directory.Exists(dirstr))
                {
                    Directory.CreateDirectory(dirstr);
                }
            }

            for (int i = 0; i < files.Length; i++)
            {
                string filestr = files[i];
                if (filestr == "")
                {
                    continue;
                }
                // Splits an entry such as a.txt/12 into its relative path and its size.
                string[] ss = filestr.Split('/');
                filestr = ss[0];
                int fl = Convert.ToInt32(ss[1]);
                filestr = CombineInsideDir(todir, filestr);
                // Advances past the previous buffer: for the first file that is the header, and
                // afterwards the previous file's bytes. With a 20-byte header and files of 12 and
                // 3 bytes, reads start at 4+20=24 and then at 36.
                position += buffer.Length;
                buffer = new byte[fl];
                str.Position = position;
                str.Read(buffer, 0, buffer.Length);
                File.WriteAllBytes(filestr, buffer);
            }
            str.Close();
        }

        private static string CombineInsideDir(string basedir, string relative)
        {
            // Appending a separator to the root makes the prefix test exact, so C:\out2\x is not
            // taken to be inside C:\out.
            string root = Path.GetFullPath(basedir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(Path.Combine(root, relative));
            // A relative part such as ..\x resolves to C:\x for base C:\out, which fails this test
            // and throws InvalidDataException. The comparison ignores case.
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("路径超出目标目录: " + relative);
            }
            return full;
        }

    }
}
