/*
 * Talks to a contact smart card reader through PC/SC calls wrapped by SEL4428BaseCOM. The
 * constructor establishes a context and lists the readers. Connect opens the first reader that
 * accepts a fixed setup sequence. Submit, Read and Write each send a five-byte command header
 * followed by data. All commands share the sendBuffer, recvBuff, sendLen and recvLen fields: each
 * method rebuilds them before SendAPDUandDisplay transmits them and sets IsAcceptableResult from
 * the returned status word. Write refuses to run until a Submit has succeeded.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace DorsaVo.BaseCom
{
    /// <summary>
    /// 4428智能读卡器
    /// </summary>
    public class SEL4428Reader
    {
        /// <summary>
        /// Context used by every list and connect call. Dispose releases it, including when Connect
        /// finds no usable reader.
        /// </summary>
        private IntPtr hContext = IntPtr.Zero;
        /// <summary>
        /// Protocol reported by the last SCardConnect; SendAPDUandDisplay copies it into the send
        /// request.
        /// </summary>
        private IntPtr ActiveProtocol = IntPtr.Zero;
        private int retcode;
        private IntPtr hCard;
        public bool IsExistReader;
        public string DefaultReaderName = "";
        public string[] ReaderNames;
        private bool IsConnect = false;
        private int sendLen;
        private int recvLen;
        /// <summary>
        /// Command and response buffers shared by all commands. Each command replaces them, so
        /// their contents describe only the last exchange.
        /// </summary>
        private byte[] sendBuffer = new byte[262];
        private byte[] recvBuff = new byte[262];
        /// <summary>
        /// Set by SendAPDUandDisplay; true only when the last response ended in the status 90 00.
        /// </summary>
        private bool IsAcceptableResult = false;
        /// <summary>
        /// Set only by a successful Submit and cleared at the start of every Submit; Write checks
        /// it.
        /// </summary>
        private bool IsSubmit = false;

        public SEL4428Reader()
        {
            // 建立应用程序和读卡器的通讯关系
            retcode = SEL4428BaseCOM.SCardEstablishContext(0u, IntPtr.Zero, IntPtr.Zero, out hContext);
            if (retcode == SCardReturnCode.SCARD_S_SUCCESS)
            {
                ReaderNames = GetReader();
                // GetReader always returns at least one element, so index 0 exists. An empty first
                // name means no reader was listed.
                DefaultReaderName = ReaderNames[0];
                if (DefaultReaderName == "")
                {
                    IsExistReader = false;
                    return;
                }
                IsExistReader = true;
                return;
            }
            IsExistReader = false;
        }

        private string[] GetReader()
        {
            int pcchReaders = 0;
            // The first call passes no buffer, so the library reports the needed length in
            // pcchReaders; the second call fills a buffer of exactly that size.
            retcode = SEL4428BaseCOM.SCardListReaders(hContext, null, null, ref pcchReaders);
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return new string[] { "" };
            }
            byte[] btReaders = new byte[pcchReaders];
            retcode = SEL4428BaseCOM.SCardListReaders(hContext, null, btReaders, ref pcchReaders);
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return new string[] { "" };
            }
            string txt = System.Text.Encoding.ASCII.GetString(btReaders);
            // The reader list is a series of null-terminated names ending in an extra null.
            // Splitting A\0B\0\0 gives A, B and two empty strings, and Connect skips the empty
            // ones.
            return txt.Split('\0');
        }

        /// <summary>
        /// 关闭通讯，释放资源
        /// </summary>
        public void Dispose()
        {
            // 关闭连接
            retcode = SEL4428BaseCOM.SCardDisconnect(hCard, 2);
            // 结束应用程序和读卡器的通讯
            retcode = SEL4428BaseCOM.SCardReleaseContext(hContext);
        }

        private int CallCardControl()
        {
            // Fresh buffers with a 4-byte control request whose first byte is set and the rest
            // zero. The request and control code go unchanged to SCardControl, and only its return
            // code is used.
            sendBuffer = new byte[262];
            recvBuff = new byte[262];
            recvLen = 262;
            sendLen = 4;
            sendBuffer[0] = 0x10;
            int nz = 0;
            retcode = SEL4428BaseCOM.SCardControl(hCard, 3219504, sendBuffer, sendLen, recvBuff, recvLen, ref nz);
            return retcode;
        }

        /// <summary>
        /// 连接读卡器
        /// </summary>
        /// <returns></returns>
        public bool Connect()
        {
            // Once connected, further calls report success without touching the reader.
            if (IsConnect)
            {
                return true;
            }
            for (int i = 0; i < ReaderNames.Length; i++)
            {
                // Tracks the reader being tried, so after a success it names the connected reader.
                DefaultReaderName = ReaderNames[i];
                if (DefaultReaderName == "")
                {
                    continue;
                }
                // 连接读卡器
                retcode = SEL4428BaseCOM.SCardConnect(hContext, DefaultReaderName, 3u, 0u, ref hCard, ref ActiveProtocol);
                // Any failed step disconnects and moves on to the next name. The first connect,
                // the control call, the disconnect and the second connect must all succeed on the
                // same reader.
                if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
                {
                    this.DisConnect();
                    continue;
                }
                retcode = CallCardControl();
                if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
                {
                    this.DisConnect();
                    continue;
                }
                // 关闭连接
                retcode = SEL4428BaseCOM.SCardDisconnect(hCard, 2);
                if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
                {
                    this.DisConnect();
                    continue;
                }
                // 连接读卡器
                retcode = SEL4428BaseCOM.SCardConnect(hContext, DefaultReaderName, 2u, 3u, ref hCard, ref ActiveProtocol);
                if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
                {
                    this.DisConnect();
                    continue;
                }
                // Only the handle from the second connect is kept for later commands.
                IsConnect = true;
                return true;
            }
            // No reader worked, so both the card handle and the context are released and false is
            // returned.
            this.Dispose();
            return false;
        }

        private int SendAPDUandDisplay()
        {
            IsAcceptableResult = false;
            // 定义发送格式 
            SCARD_IO_REQUEST pioSendRequest = default(SCARD_IO_REQUEST);
            // The request carries the protocol from Connect and the size of the structure itself.
            pioSendRequest.dwProtocol = (uint)(int)ActiveProtocol;
            pioSendRequest.cbPciLength = (uint)Marshal.SizeOf(typeof(SCARD_IO_REQUEST));
            // recvLen goes in as the expected response size and comes back as the number of bytes
            // actually received.
            retcode = SEL4428BaseCOM.SCardTransmit(hCard, ref pioSendRequest, sendBuffer, sendLen, IntPtr.Zero, recvBuff, ref recvLen);
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return retcode;
            }
            // The last two received bytes are the status word. With recvLen 5 and bytes 3 and 4
            // equal to 0x90 and 0x00, msg becomes 9000.
            string msg = recvBuff[recvLen - 2].ToString("X2") + recvBuff[recvLen - 1].ToString("X2");
            IsAcceptableResult = msg == "9000";
            return retcode;// 返回成功              
        }

        public bool Submit(string pwd)
        {
            // Encoded as GB2312 and required to give exactly two bytes. For example, the string 12
            // becomes 0x31 0x32, and one Chinese character also becomes two bytes.
            byte[] buffer = System.Text.Encoding.GetEncoding("gb2312").GetBytes(pwd);
            return Submit(buffer);
        }

        /// <summary> 
        /// 口令提交 
        /// </summary> 
        /// <param name="pwdbuffer"></param>
        /// <returns></returns> 
        public bool Submit(byte[] pwdbuffer)
        {
            // Cleared first, so a failed attempt also revokes an earlier successful one.
            IsSubmit = false;
            if (pwdbuffer.Length != 2)
            {
                return false;
            }
            sendBuffer = new byte[262];
            recvBuff = new byte[262];
            sendBuffer[0] = 255;
            sendBuffer[1] = 32;
            sendBuffer[2] = 0x00;
            sendBuffer[3] = 0x00;
            sendBuffer[4] = 0x02;
            sendBuffer[5] = pwdbuffer[0];
            sendBuffer[6] = pwdbuffer[1];
            // The header is five bytes and byte 4 holds the data length 2, so seven bytes are
            // sent.
            sendLen = 5 + sendBuffer[4];
            // Five response bytes are expected: bytes 1 and 2 must echo the password, and the last
            // two carry the status.
            recvLen = 5;
            retcode = SendAPDUandDisplay();
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return false;
            }
            if (!IsAcceptableResult)
            {
                return false;
            }
            if (recvBuff[1] != pwdbuffer[0] || recvBuff[2] != pwdbuffer[1])
            {
                return false;
            }
            IsSubmit = true;
            return true;
        }

        /// <summary> 
        /// 读卡
        /// </summary> 
        ///  <param name="bHi">高位导引</param>
        ///  <param name="bLo">低位导引</param>
        ///  <param name="bLen">长度</param>
        ///  <param name="result">返回字符串</param>
        /// <returns></returns>
        public bool Read(int bHi, int bLo, int bLen, out string result)
        {
            result = "";
            sendBuffer = new byte[262];
            recvBuff = new byte[262];
            sendBuffer[0] = 255;
            sendBuffer[1] = 178;
            // Convert.ToByte throws OverflowException for values outside 0 to 255, so an
            // out-of-range argument fails before anything is sent.
            sendBuffer[2] = Convert.ToByte(bHi);
            sendBuffer[3] = Convert.ToByte(bLo);
            sendBuffer[4] = Convert.ToByte(bLen);
            sendLen = 5;
            // Expects bLen data bytes plus two status bytes; bLen 16 gives 18.
            recvLen = bLen + 2;
            retcode = SendAPDUandDisplay();
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return false;
            }
            if (!IsAcceptableResult)
            {
                return false;
            }
            // Decodes only the data part, using recvLen as updated by the transmit, so a shorter
            // reply gives a shorter string.
            result = System.Text.Encoding.GetEncoding("gb2312").GetString(recvBuff, 0, recvLen - 2);
            return true;// 成功
        }

        /// <summary> 
        /// 写卡
        /// </summary> 
        /// <param name="wbs">字节数组</param>
        /// <param name="bHi">高位导引</param>
        /// <param name="bLo">低位导引</param>
        /// <returns></returns>
        public bool Write(byte[] wbs, int bHi, int bLo)
        {
            // Writing is refused until Submit has verified the password on this instance.
            if (!IsSubmit)
            {
                return false;
            }

            // Sized exactly to the header plus the data. A wbs longer than 255 bytes makes
            // Convert.ToByte throw before transmitting.
            sendBuffer = new byte[5 + wbs.Length];
            recvBuff = new byte[262];
            sendBuffer[0] = 255;
            sendBuffer[1] = 208;
            sendBuffer[2] = Convert.ToByte(bHi);
            sendBuffer[3] = Convert.ToByte(bLo);
            sendBuffer[4] = Convert.ToByte(wbs.Length);
            sendLen = 5 + wbs.Length;
            Array.Copy(wbs, 0, sendBuffer, 5, wbs.Length);
            // Only the two status bytes are expected back.
            recvLen = 2;
            retcode = SendAPDUandDisplay();
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return false;
            }
            if (!IsAcceptableResult)
            {
                return false;
            }
            return true;// 成功
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        public bool DisConnect()
        {
            // Cleared before the call, so a failed disconnect still lets Connect try again.
            IsConnect = false;
            retcode = SEL4428BaseCOM.SCardDisconnect(hCard, 2);
            if (retcode != SCardReturnCode.SCARD_S_SUCCESS)
            {
                return false;
            }
            return true;
        }
    }
}
