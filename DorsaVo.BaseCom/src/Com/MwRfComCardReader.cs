/*
 * Wraps a native RF card reader library in static methods that all share one device handle.
 * Connect opens the channel and stores the handle in icdev, and every other method passes that
 * handle to the native calls. The usual order is Connect, then LoadKey, then GetCard, then
 * GetContent or WriteContent, and finally DisConnect. Card data is addressed as sectors of four
 * 16-byte blocks; the read and write loops use only the first three blocks of each sector. Every
 * native call returns a short where zero means success, and the public methods turn any nonzero
 * status into an Exception that carries the failing sector or block number.
 */
using System;
using System.Runtime.InteropServices;

namespace DorsaVo.BaseCom.Com
{
    /// <summary>
    /// 深圳明华澳汉  RF-Box 读卡器
    /// </summary>
    public class MwRfComCardReader
    {
        /// <summary>
        /// Handle shared by every static method, so only one reader can be open per process.
        /// Connect overwrites it with whatever rf_init returns, even when the connection fails.
        /// DisConnect leaves it unchanged, so later calls still pass the old value.
        /// </summary>
        private static IntPtr icdev = IntPtr.Zero;

        #region  接口函数声明

        /// <summary>
        /// 打开串口（串口通讯，参数波特率根据设备而定，通讯速率9600）
        /// </summary>
        /// <param name="port">端口参>0时有效，0：自动搜索 端口，>0指定搜索的端口号</param>
        /// <param name="baud">通讯波特率，默认为9600</param>
        /// <returns>返回值标识通道标识符，小于0位失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern IntPtr rf_init(short port, int baud);

        /// <summary>
        /// 关闭串口通讯
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_exit(IntPtr icdev);

        /// <summary>
        /// 蜂鸣器响1声msec时间长
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="msec">蜂鸣时间，单位10ms</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_beep(IntPtr icdev, int msec);

        /// <summary>
        /// 得到卡的状态
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="state">卡的序列类型</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_get_status(IntPtr icdev, byte[] state);

        /// <summary>
        /// 装载A/B区密码
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">0：进行TypeA加载密码，4：进行TypeB加载密码</param>
        /// <param name="secnr">密码扇区号</param>
        /// <param name="keybuff">密码数据缓冲区，为A/B区密码，长度为6字节</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_load_key(IntPtr icdev, byte mode, byte secnr, byte[] keybuff);

        /// <summary>
        /// 装载A/B区密码
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">0：进行TypeA加载密码，4：进行TypeB加载密码</param>
        /// <param name="secnr">密码扇区号</param>
        /// <param name="keybuff">密码数据缓冲区，为A/B区密码，长度为12字节</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_load_key_hex(IntPtr icdev, byte mode, byte secnr, byte[] keybuff);

        /// <summary>
        /// 函数把ASCII转换成HEX格式
        /// </summary>
        /// <param name="asc">字符串数据，长度必须是2的整倍数</param>
        /// <param name="hex">16进制数据缓冲区，大小为字符串长度的一半，最大128字节</param>
        /// <param name="len">字符串长度，取值范围为2~256</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short a_hex(byte[] asc, byte[] hex, short len);

        /// <summary>
        /// 函数把HEX数据转换为ASCII数据
        /// </summary>
        /// <param name="hex">HEX数据缓冲区，长度为len，范围1~128</param>
        /// <param name="asc">字符串类型缓冲区，长度为(len*2)+1</param>
        /// <param name="len">要转化的长度</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short hex_a(byte[] hex, byte[] asc, short len);

        /// <summary>
        /// 在指定的时间内不在读卡区，则关闭读卡射频
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="msec">指定时间，单位10ms。</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_reset(IntPtr icdev, short msec);

        /// <summary>
        /// 用于找天线区有无卡请求
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">模式，0:所有的卡，1：表示只寻未休眠的卡。</param>
        /// <param name="tagtype">卡的类型</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_request(IntPtr icdev, byte mode, out ushort tagtype);

        /// <summary>
        /// 防冲突，返回卡序列号
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="bcnt">防冲突等级，取值1～3，1：一级防冲突，UID长度为4字节，2：二级防冲突，UID长度为7字节，3:三级防冲突，UID长度为10字节</param>
        /// <param name="snr">卡序列号，4字节</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_anticoll(IntPtr icdev, byte bcnt,out uint snr);

        /// <summary>
        /// 锁定一张ISO14443-A标准的卡，建议调用rf_card代替
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="snr">卡片序列号，4字节</param>
        /// <param name="size">卡的容量代码</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_select(IntPtr icdev, uint snr, out byte size);

        /// <summary>
        /// 获取用户卡标签类型
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">0：表示对Mifare卡，1：CPU卡,2:Funlier</param>
        /// <param name="snr">卡序列号</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_card(IntPtr icdev, byte mode, byte[] snr);

        /// <summary>
        /// 验证扇区密码
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">密码类型 【0：TypeA】【4：TypeB】</param>
        /// <param name="secnr">扇区号，取值范围0～15</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_authentication(IntPtr icdev, byte mode, byte secnr);

        /// <summary>
        /// 指定密码验证
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">密码类型 【0：TypeA】【4：TypeB】</param>
        /// <param name="keynr">密码参数位置,取值范围为0～15</param>
        /// <param name="blocknr">卡第几块，取值范围0～63</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_authentication_2(IntPtr icdev, byte mode, byte keynr, byte blocknr);
        /// <summary>
        /// 读M1卡
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="blocknr">卡第几块，取值范围0～63</param>
        /// <param name="databuff">16字节缓冲区，保存读回的数据</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_read(IntPtr icdev, byte blocknr, byte[] databuff);

        /// <summary>
        /// 读M1卡
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="blocknr">卡第几块，取值范围0～63</param>
        /// <param name="databuff">32字节缓冲区，保存读回的数据，并转成HEX字符串格式输出</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_read_hex(IntPtr icdev, byte blocknr, byte[] databuff);

        /// <summary>
        /// 写M1卡
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="blocknr">卡第几块，取值范围0～63</param>
        /// <param name="databuff">32字节缓冲区，待写入的数据(写入数据为字符串格式时，取值范围为0~9、A~F、a~f)</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_write_hex(IntPtr icdev, int blocknr, byte[] databuff);

        /// <summary>
        /// 写M1卡
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="blocknr">卡第几块，取值范围0～63</param>
        /// <param name="databuff">16字节缓冲区，待写入的数据</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_write(IntPtr icdev, byte blocknr, byte[] databuff);

        /// <summary>
        /// 使天线工作区的Mifare卡或CPU卡进入休眠状态
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_halt(IntPtr icdev);

        /// <summary>
        /// 修改指定扇区的控制位和AB密码
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="sector">验证密码扇区号</param>
        /// <param name="keya">密码A，6字节</param>
        /// <param name="B0">字节6，扇区控制位,参考扇区控制位信息</param>
        /// <param name="B1">控制字节7，扇区控制位</param>
        /// <param name="B2">控制字节8，扇区控制位</param>
        /// <param name="B3">控制字节9，扇区尾块</param>
        /// <param name="Bk">控制字节10，用户数据</param>
        /// <param name="keyb">密码B，长度为6</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_changeb3(IntPtr icdev, byte sector, byte[] keya, byte B0, byte B1, byte B2, byte B3, byte Bk, byte[] keyb);
        /// <summary>
        /// 激活CPU卡
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="_Data">复位数据缓冲区</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_pro_rst(IntPtr icdev, byte[] _Data);

        /// <summary>
        /// 向卡传送命令
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="problock">发送数据缓冲区，必须保证发送数据填得正确，否则会引起接收函数接收时超时，必须填入完整的数据包，否则卡不会响应</param>
        /// <param name="recv">接收数据缓冲区</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_pro_trn(IntPtr icdev, byte[] problock,byte[] recv);
        //以下为蜂鸣器和点阵屏驱动函数
        /// <summary>
        /// 该命令可以设置液晶的工作模式
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode">模式0:开机模式1:演示模式2:黑屏模式3:定屏模式</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_ctl_mode(IntPtr icdev, byte mode);

        /// <summary>
        /// 该命令可以设置液晶的对比度
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="bright">对比度，取值范围为0～10</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_setbright(IntPtr icdev, byte bright);

        /// <summary>
        /// 使抽栏显示的内容为机具自己设定
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="mode"> 模式0：开机模式1：演示模式2：黑屏模式3：定屏模式</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_disp_mode(IntPtr icdev, byte mode);

        /// <summary>
        /// 向机具发送时间，机具设定本机的时间
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="time">时间数据，ASCII格式，时间格式为：YY:MM:DD:HH:MM:SS</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_settime(IntPtr icdev, byte[] time);

        /// <summary>
        /// 向机具发送时间，机具设定本机的时间
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="time">时间数据，ASCII格式，时间格式为：YY:MM:DD:HH:MM:SS</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_settimehex(IntPtr icdev, string time);

        /// <summary>
        /// 控制机具LCD背光开关
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="cOpenFlag">cOpenFlag=0表示关闭背光，cOpenFlag=1表示打开背光</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_CtlBackLight(IntPtr icdev, byte cOpenFlag);

        /// <summary>
        /// 清指定行
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="cLine">0-6</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_LcdClrScrn(IntPtr icdev, byte cLine);

        /// <summary>
        /// 设置机具为系统功能状态，即刚启动时的状态
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_DispMainMenu(IntPtr icdev);

        /// <summary>
        /// 设置指定行显示的内容
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="line">显示行0～6</param>
        /// <param name="type">显示方式0：通常显示1：反显示</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_DispLcd(IntPtr icdev, byte line, byte type);

        /// <summary>
        /// 在指定的行、列显示指定的内容
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="line">0-6</param>
        /// <param name="offset">0-7</param>
        /// <param name="data">要显示的字符</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_DispInfo(IntPtr icdev, byte line, byte offset, byte[] data);

        /// <summary>
        /// 该命令可以在机具上显示数据
        /// </summary>
        /// <param name="icdev">通讯设备标识符</param>
        /// <param name="disp_len">显示数据长度</param>
        /// <param name="disp_str">显示数据，长度不能超过8</param>
        /// <returns>非0失败</returns>
        [DllImport("mwrf32.dll")]
        private static extern short rf_disp8(IntPtr icdev, short disp_len, byte[] disp_str);
        #endregion

  

        /// <summary>
        /// 连接设备
        /// </summary>
        public static void Connect()
        {
            // Port 0 lets the library search for the port itself, and 9600 is the fixed baud rate.
            // The result is stored in the shared handle before it is checked, so a failed attempt
            // also replaces any earlier handle.
            icdev = rf_init(0, 9600);
            // Only a positive handle value counts as connected. Zero or a negative value goes to
            // the exception branch.
            if (icdev.ToInt32() > 0)
            {
                // A short beep confirms the connection; the unit is 10 ms, so 25 gives about 250
                // ms. The beep's status is ignored, so a silent reader does not make Connect fail.
                rf_beep(icdev, 25);
            }
            else
            {
                // Callers must catch this, because the other methods do not check whether Connect
                // succeeded before using the handle.
                throw new Exception("设备连接失败!");
            }
        }


        /// <summary>
        /// 断开设备
        /// </summary>
        public static void DisConnect()
        {
            // Halts the card in the field and then closes the channel. Both status codes are
            // ignored, so DisConnect never throws for device errors and can be called even if
            // Connect failed.
            rf_halt(icdev);
            rf_exit(icdev);
        }

        /// <summary>
        /// 装载密码，密码随便取
        /// </summary>
        /// <param name="key">密钥Byte[6]</param>
        public static void LoadKey(byte[] key)
        {
            // Loads the same key as a type-A key (mode 0) into the slot for each of sectors 0 to
            // 15. GetContent, WriteContent and WritePassword all authenticate with mode 0 and
            // depend on these slots, so LoadKey must run after Connect and before any of them.
            for (int i = 0;i<16;i++)
            {
                // The key array goes straight to the native call, which per its declaration reads
                // 6 bytes; this method does not check the array's length.
                short status = rf_load_key(icdev, 0, (byte)i, key);
                if (status != 0)
                {
                    // Stops at the first failing sector. Sectors whose slots were loaded before
                    // the failure keep the new key, and the later ones keep whatever they held
                    // before.
                    throw new Exception("加载密码失败");
                }
            }
        }

        /// <summary>
        /// 获取卡号
        /// </summary>
        /// <returns></returns>
        public static string GetCard()
        {
            // Five zeroed bytes are reserved for the serial number, and all five are converted.
            // The result therefore always has 10 hex digits, and any byte the library does not
            // write shows as 00.
            byte[] tmsnr = new byte[5];
            // Mode 0 selects the card type given in the declaration. Any nonzero status becomes
            // the exception below, and the buffer is not read in that case.
            short status = rf_card(icdev, 0, tmsnr);
            if (status != 0)
            {
                throw new Exception("连接卡片失败");
            }
            // BitConverter.ToString gives dash-separated pairs such as 1A-2B-3C-4D-00; removing
            // the dashes gives 1A2B3C4D00.
            return BitConverter.ToString(tmsnr).Replace("-", "");
        }

        /// <summary>
        /// 获取卡信息
        /// </summary>
        /// <param name="beginSector">起始扇区</param>
        /// <param name="length">最大访问16K</param>
        /// <returns></returns>
        public static byte[] GetContent(int beginSector, int length)
        {
            // The result holds three 16-byte blocks per sector, 48 bytes each, so length 2 returns
            // 96 bytes. Zero or a negative length returns an empty array, or throws for a negative
            // size, before the card is touched.
            byte[] content = new byte[length * 3 * 16];
            for (int i = 0; i < length; i++)
            {
                // Sectors run consecutively from beginSector. The byte casts keep only the low 8
                // bits of the sector and block numbers.
                int icSector = i + beginSector;
                // Authenticates the sector against the type-A slot filled by LoadKey. Every block
                // read in this sector depends on this call succeeding.
                short status = rf_authentication(icdev, 0, (byte)icSector);
                if (status != 0)
                {
                    throw new Exception("验证读取卡片密码失败" + icSector);
                }
                // Only blocks 0 to 2 of each sector are read; the fourth block of every sector is
                // skipped.
                for(int b = 0; b < 3; b++)
                {
                    // Each sector spans four block numbers, so sector 2 maps to blocks 8, 9 and
                    // 10, and sector 3 maps to blocks 12, 13 and 14.
                    int icBlock = icSector * 4 + b;
                    byte[] buf = new byte[16];
                    status = rf_read(icdev, (byte)icBlock, buf);
                    if (status != 0)
                    {
                        throw new Exception("读取卡片失败" + icBlock);
                    }
                    // Block b of the i-th sector read lands at offset (i*3+b)*16. For i=1 and b=2
                    // that is 80, the last 16 bytes of a two-sector result, so the output has no
                    // gaps where the skipped blocks were.
                    Array.Copy(buf, 0, content, (i * 3 + b) * 16, buf.Length);
                }
            }
            // Any failure throws before this point, so a returned array is always filled
            // completely.
            return content;
        }

        /// <summary>
        /// 向卡片写入信息
        /// </summary>
        /// <param name="content">需要写入的内容</param>
        /// <param name="beginSector">起始扇区</param>
        public static void WriteContent(byte[] content, int beginSector)
        {
            int fileLength = content.Length;
            // Number of 16-byte blocks needed, rounded up. For example, 40 bytes give (40+15)/16 =
            // 3 blocks and 48 bytes also give 3. A null content throws on the Length access above.
            int icLength = (fileLength + 16 - 1) / 16;
            // Empty content needs no blocks, so the method returns without authenticating or
            // writing anything.
            if (icLength == 0)
            {
                return;
            }
            // Sectors needed at three data blocks each, rounded up: 3 blocks give 1 sector and 4
            // blocks give 2.
            int icSectors = (icLength + 3 - 1) / 3;
            // Counts the blocks written so far and also selects the next 16-byte slice of content,
            // so it runs across sector boundaries.
            int dataIndex = 0;
            for (int i = 0; i < icSectors; i++)
            {
                int icSector = i + beginSector;
                // Each sector must pass authentication with the loaded type-A key before any of
                // its blocks are written. A failure here throws after all earlier sectors were
                // already written.
                short status = rf_authentication(icdev, 0, (byte)icSector);
                if (status != 0)
                {
                    throw new Exception("验证写入卡片密码失败" + icSector);
                }
                for (int b = 0; b < 3; b++)
                {
                    //写入块
                    int icBlock = icSector * 4 + b;
                    // A fresh zeroed buffer for each block means the last block is padded with
                    // zeros. With 40 bytes, the third block gets 8 data bytes followed by 8 zeros.
                    byte[] buf = new byte[16];
                    // Bytes still to write, capped at 16 so that a full block copies exactly one
                    // block's worth.
                    int leftLength = fileLength - dataIndex * 16;
                    if (leftLength > 16)
                    {
                        leftLength = 16;
                    }
                    Array.Copy(content, dataIndex * 16, buf, 0, leftLength);
                    // Each block is always written as a whole 16 bytes. A failure throws after
                    // earlier blocks have already changed on the card.
                    status = rf_write(icdev, (byte)icBlock, buf);
                    if (status != 0)
                    {
                        throw new Exception("写入数据失败" + icBlock);
                    }
                    dataIndex++;
                    // Returns as soon as every needed block is written. The final sector may
                    // therefore be only partly written, and the outer loop never goes past the
                    // data.
                    if (dataIndex == icLength)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="keya">密码A</param>
        /// <param name="keyb">密码B</param>
        public static void WritePassword(byte[] keya, byte[] keyb)
        {
            // Walks all sectors 0 to 15, regardless of the sector range used by reads and writes.
            for (int i = 0; i < 16; i++)
            {
                int icSector = i;
                // Authenticates with the key-A slot that LoadKey filled for this sector, which is
                // required before the sector's keys can be changed.
                short status = rf_authentication(icdev, 0, (byte)icSector);
                if (status != 0)
                {
                    throw new Exception("验证卡片密码失败" + icSector);
                }
                // Writes keya, the fixed control bytes 0, 0, 0, 1, 0 and keyb for the sector.
                // Every sector receives the same values.
                status = rf_changeb3(icdev, (byte)icSector, keya, 0, 0, 0, 1, 0, keyb);
                if (status != 0)
                {
                    // The message uses the loop index, which equals the sector number here.
                    // Sectors changed before a failure keep their new keys.
                    throw new Exception("修改密码失败" + i);
                }
            }
        }



        
    }
}
