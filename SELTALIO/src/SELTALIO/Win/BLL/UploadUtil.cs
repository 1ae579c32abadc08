using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace SELTALIO.Win.BLL
{
    /// <summary>
    /// Local files of the page (photos, scans, signatures): each is kept under an id in temps/
    /// beside the program, which MainWin clears at start.
    /// </summary>
    public class UploadUtil
    {
        public static string GetLocalFileName(string local_id)
        {
            return Path.Combine(Application.StartupPath, "temps", local_id);
        }

        /// <summary>
        /// Saves the bytes under a new id and returns it; null saves an empty file.
        /// </summary>
        public static string SaveLocalFile(byte[] buffer)
        {
            string local_id = Guid.NewGuid().ToString("N");
            string fn = GetLocalFileName(local_id);
            Directory.CreateDirectory(Path.GetDirectoryName(fn));
            File.WriteAllBytes(fn, buffer ?? new byte[0]);
            return local_id;
        }

        /// <summary>
        /// Saves the image as JPEG under the given id, replacing what it held.
        /// </summary>
        public static void SaveLocalFileImg(string local_id, Image img)
        {
            string fn = GetLocalFileName(local_id);
            Directory.CreateDirectory(Path.GetDirectoryName(fn));
            img.Save(fn, ImageFormat.Jpeg);
        }
    }
}
