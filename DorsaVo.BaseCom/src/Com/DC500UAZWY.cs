using DorsaVo.BaseCom.Util;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace DorsaVo.BaseCom.Com
{
    /// <summary>
    /// DC500U安徽中外指纹仪
    /// </summary>
    public class DC500UAZWY
    {
        /// <summary>
        /// 执行指纹对象
        /// </summary>
        IntPtr mainHandle;

        /// <summary>
        /// 执行主线程
        /// </summary>
        private Thread thrrunnewzw;

        /// <summary>
        /// 获取图片的事件
        /// </summary>
        public Action<Image> GetImgHandle;

        /// <summary>
        /// 获取指纹事件
        /// </summary>
        public Action<byte[]> GetZWHandle;

        #region DLL的操作

        /// <summary>
        /// 打开指纹仪
        /// </summary>
        /// <param name="pHandle">句柄</param>
        /// <param name="nDeviceType">指纹类型 2</param>
        /// <param name="iCom">端口</param>
        /// <param name="iBaud">波特率</param>
        /// <param name="nPackageSize">数据包大小</param>
        /// <param name="iDevNum">连接印模</param>
        /// <returns>打开指纹仪返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSOpenDeviceEx(ref IntPtr pHandle, int nDeviceType, int iCom, int iBaud, int nPackageSize, int iDevNum);

        /// <summary>
        /// 关闭指纹仪
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <returns>关闭指纹仪返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSCloseDeviceEx(IntPtr hHandle);

        /// <summary>
        /// 获取指纹图像
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <returns>返回0表示获取成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGetImage(IntPtr hHandle, uint nAddr);

        /// <summary>
        /// 生成特征指纹
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">特征缓冲</param>
        /// <returns>生成成功返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSGenChar(IntPtr hHandle, uint nAddr, int iBufferID);

        /// <summary>
        /// 合并特征（生成模板）
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <returns>合并成功返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSRegModule(IntPtr hHandle, uint nAddr);

        /// <summary>
        /// 保存模板
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">缓冲</param>
        /// <param name="iPageID">缓冲ID</param>
        /// <returns>保存模板成功返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSStoreChar(IntPtr hHandle, uint nAddr, int iBufferID, int iPageID);

        /// <summary>
        /// 1：1密度识别
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iScore">返回匹配度</param>
        /// <returns>密度识别成功返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSMatch(IntPtr hHandle, uint nAddr, ref int iScore);

        /// <summary>
        /// N：N密度搜索
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">被搜索的缓冲区ID号</param>
        /// <param name="iStartPage">起始搜索页</param>
        /// <param name="iPageNum">搜索页数</param>
        /// <param name="iMbAddress">搜索到的记录地址</param>
        /// <param name="iscore">匹配度</param>
        /// <returns></returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSSearch(IntPtr hHandle, uint nAddr, int iBufferID, int iStartPage, int iPageNum, ref int iMbAddress, ref int iscore);

        /// <summary>
        /// 转储模板到缓冲区
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">特征缓冲</param>
        /// <param name="iPageID">缓冲ID</param>
        /// <returns>转载成功返回0表示成功</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSLoadChar(IntPtr hHandle, uint nAddr, int iBufferID, int iPageID);

        /// <summary>
        /// 缓冲区读取特征
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">特征缓冲</param>
        /// <param name="pTemplet">返回模板内容</param>
        /// <param name="iTempletLength">读取长度512</param>
        /// <returns>返回成功返回0</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSUpChar(IntPtr hHandle, uint nAddr, int iBufferID, byte[] pTemplet, ref int iTempletLength);

        /// <summary>
        /// 下载模板到缓冲区
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="iBufferID">特证缓冲</param>
        /// <param name="pTemplet">指纹模板</param>
        /// <param name="iTempletLength">指纹模板长度</param>
        /// <returns>返回成功返回0</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSDownChar(IntPtr hHandle, uint nAddr, int iBufferID, byte[] pTemplet, int iTempletLength);

        /// <summary>
        /// 上传指纹图像
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <param name="pImageData">返回图像数据，由用户分配(288*256*4)</param>
        /// <param name="iImageLength">由上层用户为缓冲区分配指纹图像大小，返回为实际上传数据长度</param>
        /// <returns></returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSUpImage(IntPtr hHandle, uint nAddr, byte[] pImageData, ref int iImageLength);

        /// <summary>
        /// 清空指纹库
        /// </summary>
        /// <param name="hHandle">句柄</param>
        /// <param name="nAddr">指纹地址</param>
        /// <returns>成功返回0</returns>
        [DllImport("SynoAPIEx.dll")]
        public static extern int PSEmpty(IntPtr hHandle, uint nAddr);

        #endregion

        /// <summary>
        /// 当前缓冲
        /// </summary>
        int gennum;

        /// <summary>
        /// 开启指纹
        /// </summary>
        /// <returns>返回是否开启成功</returns>
        public bool OpenSB()
        {
            // Opens device type 2 with port, baud and device number 0 and package size 2; the
            // capture thread starts only when the call returns 0.
            bool re = PSOpenDeviceEx(ref this.mainHandle, 2, 0, 0, 2, 0) == 0;
            if (re)
            {
                this.thrrunnewzw = new Thread(this.GetFinger);
                this.thrrunnewzw.IsBackground = true;
                this.thrrunnewzw.Start();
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
        public void CloseSB()
        {
            // The empty catch also covers the case where OpenSB never ran and the thread is null.
            try
            {
                thrrunnewzw.Abort();
            }
            catch
            {
            }

            // Empties the scanner's stored library before closing, so templates stored on the
            // device are lost on every close.
            PSEmpty(mainHandle, 0xffffffff);
            PSCloseDeviceEx(mainHandle);
        }

        /// <summary>
        /// 获取指纹执行
        /// </summary>
        private void GetFinger()
        {
            while (true)
            {
                try
                {
                    // Polls every 500 ms; the loop has no exit and ends only through Abort. A
                    // capture that throws is dropped and polling goes on.
                    Thread.Sleep(500);

                    //获取图片
                    if (PSGetImage(mainHandle, 0xffffffff) == 0)
                    {
                        byte[] sd = new byte[256 * 288];
                        int imagelen = 0;

                        //上传图片
                        if (PSUpImage(mainHandle, 0xffffffff, sd, ref imagelen) == 0)
                        {
                            #region 转成图片

                            // A missing or short finger.bmp throws and drops this capture; its
                            // first 1078 bytes are the bitmap header plus palette.
                            byte[] head = System.IO.File.ReadAllBytes(System.IO.Path.Combine(Application.StartupPath, "finger.bmp"));
                            byte[] img = new byte[sd.Length + 1078];
                            Array.Copy(head, 0, img, 0, 1078);
                            Array.Copy(sd, 0, img, 1078, sd.Length);


                            System.Drawing.Image bmimg = FileTools.ConvertBufferToImage(img);

                            if (this.GetImgHandle != null)
                            {
                                this.GetImgHandle(bmimg);
                            }

                            #endregion

                            //生成特征值
                            if (PSGenChar(mainHandle, 0xffffffff, gennum) == 0)
                            {
                                // Flips between 0 and 1 only after a successful GenChar; a failed
                                // capture does not advance the slot.
                                gennum = gennum == 0 ? 1 : 0;

                                if (this.GetZWHandle != null)
                                {
                                    // Passes an empty array only as a signal; the template itself
                                    // is read with GetZW.
                                    this.GetZWHandle(new byte[0]);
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
        /// 获取当前保存的指纹
        /// </summary>
        /// <returns>返回指纹</returns>
        public byte[] GetZW()
        {
            // Merges the two char buffers into one template, so at least two captures must come
            // first. The result is read from buffer 1.
            int i = PSRegModule(mainHandle, 0xffffffff);
            if (i == 0)
            {
                // 512 bytes is the template size; on failure the method returns null, never an
                // empty array.
                byte[] b = new byte[512];
                int l = 512;
                if (PSUpChar(mainHandle, 0xffffffff, 1, b, ref l) == 0)
                {
                    return b;
                }
            }

            return null;
        }

        /// <summary>
        /// 1；1比较
        /// </summary>
        /// <returns>是否匹配</returns>
        public bool Match()
        {
            int iscore = 0;
            int i = PSMatch(mainHandle, 0xffffffff, ref iscore);
            // PSMatch compares the contents of the two char buffers; a score above 50 counts as a
            // match.
            if (i == 0 && iscore > 50)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 1:1比较
        /// </summary>
        /// <param name="ozw">要比较的512模板</param>
        /// <returns>是否匹配</returns>
        public bool MatchZW(byte[] ozw)
        {
            // Loads the stored template into the next capture slot so it is compared with the
            // latest capture held in the other slot. A null ozw throws.
            int i = PSDownChar(mainHandle, 0xffffffff, gennum, ozw, ozw.Length);
            // Flips the slot so the next capture overwrites the downloaded template rather than
            // the live one.
            gennum = gennum == 0 ? 1 : 0;
            return i == 0 && Match();
        }
    }
}
