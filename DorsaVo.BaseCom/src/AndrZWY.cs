using DorsaVo.BaseCom.Util;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace DorsaVo.BaseCom
{
    /// <summary>
    /// Polls a scanner opened through SynoAPIEx on a background thread and reports each capture as
    /// a bitmap and as a dash-joined template string.
    /// </summary>
    public class AndrZWY
    {
        /// <summary>
        /// 执行指纹对象
        /// </summary>
        private IntPtr newzwHandle;

        /// <summary>
        /// 型号
        /// </summary>
        private IntPtr newzwType;

        /// <summary>
        /// 执行主线程
        /// </summary>
        private Thread thrrunnewzw;

        /// <summary>
        /// 获取图片的事件
        /// </summary>
        public Action<Image> newzwGetImgHandle;

        /// <summary>
        /// 获取指纹事件
        /// </summary>
        public Action<byte[]> newzwGetZWHandle;

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="s">文件对象</param>
        /// <param name="d">1对F</param>
        /// <returns>0成功指纹</returns>
        [DllImport("SynoAPIEx.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int PSGetImage(IntPtr s, uint d);

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="s">文件对象</param>
        /// <param name="d">1对F</param>
        /// <param name="st">文件内容</param>
        /// <param name="b">文件大小保存位置</param>
        /// <returns>0成功</returns>
        [DllImport("SynoAPIEx.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int PSUpImage(IntPtr s, uint d, byte[] st, ref IntPtr b);

        /// <summary>
        /// 指纹质量检查
        /// </summary>
        /// <param name="a">256</param>
        /// <param name="b">288</param>
        /// <param name="ab">指纹内容</param>
        /// <returns></returns>
        [DllImport("Bione.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int GetImgQuality(int a, int b, byte[] ab);

        /// <summary>
        /// 获取指纹特征值
        /// </summary>
        /// <param name="a">长度256内容</param>
        /// <param name="b">指纹缓冲</param>
        /// <returns>0成功</returns>
        [DllImport("ARTH_DLL.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int GenChar(byte[] a, byte[] b);

        /// <summary>
        /// 比对指纹
        /// </summary>
        /// <param name="a">指纹内容256缓冲</param>
        /// <param name="b">指纹内容256缓冲</param>
        /// <returns>值</returns>
        [DllImport("ARTH_DLL.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int Match2Fp(byte[] a, byte[] b);

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="pHandle">返回句柄，失败为0</param>
        /// <param name="type">保存型号</param>
        /// <param name="nAddr">地址默认为ffffffff</param>
        /// <param name="uPwd">密码为00000000)</param>
        /// <param name="bVfy">1</param>
        /// <returns>0成功</returns>
        [DllImport("SynoAPIEx.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int PSAutoOpen(ref IntPtr pHandle, ref IntPtr type, uint nAddr, uint uPwd, short bVfy);

        /// <summary>
        /// 开启指纹
        /// </summary>
        /// <returns>返回是否开启成功</returns>
        public bool OpenNewZwSB()
        {
            // Address 0xffffffff and password 0 are passed as fixed values; the capture thread
            // starts only when the open call returns 0.
            bool re = PSAutoOpen(ref this.newzwHandle, ref this.newzwType, 0xffffffff, 0x00000000, 1) == 0;
            if (re)
            {
                // Each successful open starts a new thread and overwrites the reference, so
                // opening twice leaves the earlier thread running unreachable.
                thrrunnewzw = new Thread(GetFinger);
                thrrunnewzw.IsBackground = true;
                thrrunnewzw.Start();
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 关闭指纹
        /// </summary>
        public void CloseNewZwSB()
        {
            try
            {
                // Abort stops the polling loop. The empty catch also swallows the
                // NullReferenceException thrown when the device was never opened.
                thrrunnewzw.Abort();
            }
            catch
            {
            }
            Com.DC500UAZWY.PSCloseDeviceEx(this.newzwHandle);
        }

        /// <summary>
        /// 获取指纹执行
        /// </summary>
        private void GetFinger()
        {
            // Receives the length written by the upload; its value is never read afterwards.
            IntPtr qt = new IntPtr();
            while (true)
            {
                try
                {
                    // Polls every 100 ms; the loop has no exit, so it ends only through Abort. A
                    // capture that throws is dropped and polling goes on.
                    Thread.Sleep(100);

                    //获取图片
                    if (PSGetImage(this.newzwHandle, 0xffffffff) == 0)
                    {
                        // Raw image buffer of 256 x 288 = 73,728 bytes, one byte per pixel.
                        byte[] sd = new byte[256 * 288];

                        //上传图片
                        if (PSUpImage(this.newzwHandle, 0xffffffff, sd, ref qt) == 0)
                        {
                            //获取指纹质量
                            GetImgQuality(256, 288, sd);

                            #region 转成图片

                            // The header of finger.bmp is read from the startup folder on every
                            // capture; a missing or short file throws and drops the capture.
                            byte[] head = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.StartupPath, "finger.bmp"));
                            // 1078 bytes are a 54-byte bitmap header plus a 256-entry, 4-byte
                            // palette, so the image is 1078 + 73,728 = 74,806 bytes.
                            byte[] img = new byte[sd.Length + 1078];
                            Array.Copy(head, 0, img, 0, 1078);
                            Array.Copy(sd, 0, img, 1078, sd.Length);


                            System.Drawing.Image bmimg = FileTools.ConvertBufferToImage(img);

                            if (this.newzwGetImgHandle != null)
                            {
                                this.newzwGetImgHandle(bmimg);
                            }

                            #endregion

                            // Template buffer of 256 bytes filled by GenChar from the raw image.
                            byte[] zv = new byte[256];
                            if (GenChar(sd, zv) == 0)
                            {
                                byte[] fgv = new byte[512];
                                // The first 256 bytes are copied from the raw image, not a second
                                // template; MatchZW skips them and compares only the last 256.
                                Array.Copy(sd, 0, fgv, 0, 256);
                                Array.Copy(zv, 0, fgv, 256, 256);

                                // Bytes are joined as decimal text, for example {12, 0, 255}
                                // becomes "12-0-255", then encoded in gb2312.
                                string s = string.Join("-", fgv);

                                byte[] ab = Encoding.GetEncoding("gb2312").GetBytes(s);

                                if (this.newzwGetZWHandle != null)
                                {
                                    this.newzwGetZWHandle(ab);
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 匹配两个指纹内容
        /// </summary>
        /// <param name="zw1">原始指纹</param>
        /// <param name="zw2">要对比的指纹</param>
        /// <returns></returns>
        public static bool MatchZW(byte[] zw1, byte[] zw2)
        {
            // Reverses the format built in GetFinger: gb2312 text, dash-separated decimals, with
            // the template starting at the 257th entry.
            string w1 = Encoding.GetEncoding("gb2312").GetString(zw1);
            string w2 = Encoding.GetEncoding("gb2312").GetString(zw2);

            string[] ps1 = w1.Split('-');
            string[] ps2 = w2.Split('-');

            byte[] j1 = new byte[256];
            byte[] j2 = new byte[256];

            // Entries past 512 would overflow j1 and throw; fewer entries leave the remaining
            // template bytes at zero.
            for (int i = 256; i < ps1.Length; i++)
            {
                j1[i - 256] = byte.Parse(ps1[i]);
            }

            for (int i = 256; i < ps2.Length; i++)
            {
                j2[i - 256] = byte.Parse(ps2[i]);
            }

            // A score above 50 counts as a match; 50 itself does not.
            return Match2Fp(j1, j2) > 50;
        }
    }
}
