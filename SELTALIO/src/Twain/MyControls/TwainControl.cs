/*
 * Drives a TWAIN scan through three states kept in dsmOpen, dsOpen and dsEnabled, where each state
 * needs the one before it. OpenDSM opens the manager once and keeps it open. OpenSrc always closes
 * any current source before opening srcds, and EnableSrc starts the message filter and the timer.
 * Both feed ProcessEvent. A transfer-ready event moves every page and then closes the source, so
 * each Acquire covers one batch. CloseSrc undoes the source steps in reverse order, and Dispose
 * also closes the manager.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Twain.MyControls
{
    /// <summary>
    /// TransferPictures does not dispose an image after raising the event, so the handler owns each
    /// bitmap.
    /// </summary>
    public delegate void TransferImgEventHandler(Image img);

    /// <summary>
    /// The scanner: talks to the TWAIN source manager through DSM_Entry. Acquire opens the chosen
    /// source and enables it; when the source says a page is ready, every pending page is moved
    /// over in memory strips (the one transfer mode that needs no Windows handles, so it works
    /// under Mono too) and OnTransferImg is raised with each as a 24-bit image. The source's
    /// messages come through a message filter (Windows) and a timer that asks the source
    /// regularly (sources that post no window messages).
    /// </summary>
    public class Twain : Control, IMessageFilter
    {
        #region TWAIN types

        /// <summary>
        /// Declared as a class, so the marshaller passes a pointer and copies back what the manager
        /// writes. Pack = 2 and the 34-byte ANSI strings follow TWAIN's structure layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
        private class TwIdentity
        {
            public uint Id;
            public TwVersion Version;
            public ushort ProtocolMajor;
            public ushort ProtocolMinor;
            public uint SupportedGroups;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string Manufacturer;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string ProductFamily;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string ProductName;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 2, CharSet = CharSet.Ansi)]
        private struct TwVersion
        {
            public ushort MajorNum;
            public ushort MinorNum;
            public ushort Language;
            public ushort Country;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 34)]
            public string Info;
        }

        /// <summary>
        /// ShowUI and ModalUI are 16-bit TWAIN booleans, 1 for true and 0 for false.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwUserInterface
        {
            public short ShowUI;
            public short ModalUI;
            public IntPtr ParentHand;
        }

        /// <summary>
        /// MsgEndXfer and MsgReset write the number of pages still waiting into Count;
        /// TransferPictures loops until it is zero.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwPendingXfers
        {
            public ushort Count;
            public uint EOJ;
        }

        /// <summary>
        /// The two resolutions are TWAIN fixed-point values kept as raw ints; TransferPicture takes
        /// their whole part.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwImageInfo
        {
            public int XResolution;
            public int YResolution;
            public int ImageWidth;
            public int ImageLength;
            public short SamplesPerPixel;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public short[] BitsPerSample;
            public short BitsPerPixel;
            public short Planar;
            public short PixelType;
            public ushort Compression;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwSetupMemXfer
        {
            public uint MinBufSize;
            public uint MaxBufSize;
            public uint Preferred;
        }

        /// <summary>
        /// Flags, Length and TheMem together form the TWAIN memory descriptor that tells the source
        /// where to write each strip.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwImageMemXfer
        {
            public ushort Compression;
            public uint BytesPerRow;
            public uint Columns;
            public uint Rows;
            public uint XOffset;
            public uint YOffset;
            public uint BytesWritten;
            public uint Flags;
            public uint Length;
            public IntPtr TheMem;
        }

        /// <summary>
        /// Handle points at global memory holding a TwOneValue, which SetCap fills before the call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private class TwCapability
        {
            public short Cap;
            public short ConType;
            public IntPtr Handle;
        }

        /// <summary>
        /// With Pack = 2, Item starts at byte 2, so the struct is 6 bytes: a 16-bit type followed
        /// by a 32-bit value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        private struct TwOneValue
        {
            public short ItemType;
            public int Item;
        }

        private const short DatCapability = 0x0001, DatEvent = 0x0002, DatIdentity = 0x0003, DatParent = 0x0004,
            DatPendingXfers = 0x0005, DatSetupMemXfer = 0x0006, DatUserInterface = 0x0009,
            DatImageInfo = 0x0101, DatImageMemXfer = 0x0103;
        private const short MsgGet = 0x0001, MsgSet = 0x0006, MsgXferReady = 0x0101, MsgCloseDSReq = 0x0102,
            MsgCloseDSOK = 0x0103, MsgOpenDSM = 0x0301, MsgCloseDSM = 0x0302, MsgOpenDS = 0x0401,
            MsgCloseDS = 0x0402, MsgUserSelect = 0x0403, MsgDisableDS = 0x0501, MsgEnableDS = 0x0502,
            MsgEnableDSUIOnly = 0x0503, MsgProcessEvent = 0x0601, MsgEndXfer = 0x0701, MsgReset = 0x0702;
        /// <summary>
        /// ProcessEvent treats only RcDSEvent as the source's own event, and TransferPicture treats
        /// RcXferDone as the end of a page.
        /// </summary>
        private const int RcSuccess = 0, RcDSEvent = 4, RcXferDone = 6;
        private const short TwtyInt16 = 1, TwtyUInt16 = 4, TwsxMemory = 2, TwptRGB = 2;
        /// <summary>
        /// Together these flags tell the source that TheMem is a plain pointer to a buffer this
        /// class allocates and frees.
        /// </summary>
        private const uint TwmfAppOwns = 0x1, TwmfPointer = 0x8;

        /// <summary>
        /// Each declaration binds the one DSM_Entry export with a different type for the last
        /// parameter; only that parameter changes how the data is marshalled.
        /// </summary>
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMparent([In, Out] TwIdentity origin, IntPtr zeroptr, TwDG dg, short dat, short msg, ref IntPtr refptr);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMident([In, Out] TwIdentity origin, IntPtr zeroptr, TwDG dg, short dat, short msg, [In, Out] TwIdentity idds);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMuserif([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwUserInterface guif);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMevent([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, ref TwEvent evt);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMpending([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwPendingXfers pxfr);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMcap([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwCapability capa);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMinfo([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwImageInfo info);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMsetup([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwSetupMemXfer setup);
        [DllImport("twain_32.dll", EntryPoint = "DSM_Entry")]
        private static extern int DSMmemxfer([In, Out] TwIdentity origin, [In, Out] TwIdentity dest, TwDG dg, short dat, short msg, [In, Out] TwImageMemXfer xfer);

        #endregion

        /// <summary>
        /// The same object is passed as origin on every call, so the identity the manager fills in
        /// on open is reused afterwards.
        /// </summary>
        private readonly TwIdentity appid = new TwIdentity
        {
            Version = new TwVersion { MajorNum = 1, Language = 13, Country = 86, Info = "SELTALIO" },
            ProtocolMajor = 1,
            ProtocolMinor = 9,
            SupportedGroups = (uint)(TwDG.Image | TwDG.Control),
            Manufacturer = "SELTALIO",
            ProductFamily = "SELTALIO",
            ProductName = "SELTALIO"
        };
        /// <summary>
        /// SelectDS stores the chosen source here; OpenSrc opens whatever identity it holds.
        /// </summary>
        private TwIdentity srcds = new TwIdentity();
        /// <summary>
        /// Set by OpenDSM and used as the parent window both for the manager and for the source's
        /// user interface.
        /// </summary>
        private IntPtr hwnd;
        private bool dsmOpen, dsOpen, dsEnabled;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so timer calls and filter calls to
        /// ProcessEvent never overlap.
        /// </summary>
        private readonly Timer poll = new Timer { Interval = 100 };

        /// <summary>
        /// Raised with each scanned page.
        /// </summary>
        public event TransferImgEventHandler OnTransferImg;

        public Twain()
        {
            // The control has zero size but still needs its window handle, which OpenDSM reads.
            this.Size = new Size(0, 0);
            // Passing IntPtr.Zero asks the source for pending events without handing it a window
            // message.
            poll.Tick += (s, e) => ProcessEvent(IntPtr.Zero);
        }

        /// <summary>
        /// Lets the person pick the scanner.
        /// </summary>
        public void SelectDS()
        {
            if (!OpenDSM())
            {
                return;
            }
            // Any open source is closed first, so the choice is not made while a session is
            // active.
            CloseSrc();
            DSMident(appid, IntPtr.Zero, TwDG.Control, DatIdentity, MsgUserSelect, srcds);
        }

        /// <summary>
        /// Shows the scanner's own settings.
        /// </summary>
        public void SetDS()
        {
            if (OpenSrc())
            {
                // MsgEnableDSUIOnly shows the source's settings without scanning; ProcessEvent
                // closes the source when the dialog reports back.
                EnableSrc(MsgEnableDSUIOnly, true);
            }
        }

        /// <summary>
        /// Scans: every page the scanner holds comes back through OnTransferImg.
        /// </summary>
        public void Acquire()
        {
            if (!OpenSrc())
            {
                return;
            }
            // -1 asks for every available page. The RGB pixel type matters because TransferPicture
            // copies exactly 3 bytes per pixel. SetCap ignores the result, so a source that
            // refuses a capability keeps its own setting.
            SetCap(TwCap.XferCount, TwtyInt16, -1);
            SetCap(TwCap.IXferMech, TwtyUInt16, TwsxMemory);
            SetCap(TwCap.IPixelType, TwtyUInt16, TwptRGB);
            // The source's own UI is hidden; scanning starts from the enable itself.
            EnableSrc(MsgEnableDS, false);
        }

        private bool OpenDSM()
        {
            if (dsmOpen)
            {
                return true;
            }
            // Reading Handle creates the window if it does not exist yet; the manager needs it as
            // the parent.
            hwnd = this.Handle;
            try
            {
                // A missing or unloadable twain_32.dll throws here rather than returning a code,
                // hence the catch.
                dsmOpen = DSMparent(appid, IntPtr.Zero, TwDG.Control, DatParent, MsgOpenDSM, ref hwnd) == RcSuccess;
            }
            catch (Exception ex)
            {
                MessageBox.Show("无法加载扫描仪接口：" + ex.Message);
                return false;
            }
            if (!dsmOpen)
            {
                MessageBox.Show("无法打开扫描仪管理器");
            }
            return dsmOpen;
        }

        private bool OpenSrc()
        {
            // Only the source is closed; the manager, once open, stays open until Dispose.
            CloseSrc();
            if (!OpenDSM())
            {
                return false;
            }
            dsOpen = DSMident(appid, IntPtr.Zero, TwDG.Control, DatIdentity, MsgOpenDS, srcds) == RcSuccess;
            if (!dsOpen)
            {
                MessageBox.Show("未找到扫描仪");
            }
            return dsOpen;
        }

        private void EnableSrc(short msg, bool showUI)
        {
            TwUserInterface guif = new TwUserInterface { ShowUI = (short)(showUI ? 1 : 0), ModalUI = 1, ParentHand = hwnd };
            // On failure the source opened just before is closed again, so dsOpen does not stay
            // set without dsEnabled.
            if (DSMuserif(appid, srcds, TwDG.Control, DatUserInterface, msg, guif) != RcSuccess)
            {
                MessageBox.Show("扫描仪中没有可扫描的文件");
                CloseSrc();
                return;
            }
            dsEnabled = true;
            // The filter and the timer start only after the enable succeeds, and CloseSrc stops
            // both.
            Application.AddMessageFilter(this);
            poll.Start();
        }

        private void SetCap(TwCap cap, short type, int value)
        {
            // The container is freed as soon as DSMcap returns, so the source has to read it
            // during the MsgSet call.
            IntPtr handle = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(TwOneValue)));
            try
            {
                Marshal.StructureToPtr(new TwOneValue { ItemType = type, Item = value }, handle, false);
                DSMcap(appid, srcds, TwDG.Control, DatCapability, MsgSet, new TwCapability { Cap = (short)cap, ConType = (short)TwOn.One, Handle = handle });
            }
            finally
            {
                Marshal.FreeHGlobal(handle);
            }
        }

        /// <summary>
        /// Hands a window message to the source while it is enabled.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // Returning false lets the message continue through normal dispatch.
            if (!dsEnabled)
            {
                return false;
            }
            // Builds a Windows MSG in unmanaged memory. On 64-bit the fields land at offsets 0, 8,
            // 16 and 24; on 32-bit at 0, 4, 8 and 12. 64 bytes covers the full structure on
            // either.
            IntPtr msg = Marshal.AllocHGlobal(64);
            try
            {
                Marshal.WriteIntPtr(msg, 0, m.HWnd);
                Marshal.WriteInt32(msg, IntPtr.Size, m.Msg);
                Marshal.WriteIntPtr(msg, IntPtr.Size * 2, m.WParam);
                Marshal.WriteIntPtr(msg, IntPtr.Size * 3, m.LParam);
                // Returning true here stops the message, so events the source claims never reach
                // the form.
                return ProcessEvent(msg);
            }
            finally
            {
                Marshal.FreeHGlobal(msg);
            }
        }

        /// <summary>
        /// Asks the source whether the event is its own, and acts on what it says.
        /// </summary>
        private bool ProcessEvent(IntPtr msg)
        {
            if (!dsEnabled)
            {
                return false;
            }
            TwEvent evt = new TwEvent { EventPtr = msg };
            // Any other return code means the message is not the source's, and it is passed on.
            if (DSMevent(appid, srcds, TwDG.Control, DatEvent, MsgProcessEvent, ref evt) != RcDSEvent)
            {
                return false;
            }
            // After the transfer the source is closed, so the next scan needs another Acquire.
            if (evt.Message == MsgXferReady)
            {
                TransferPictures();
                CloseSrc();
            }
            else if (evt.Message == MsgCloseDSReq || evt.Message == MsgCloseDSOK)
            {
                CloseSrc();
            }
            return true;
        }

        /// <summary>
        /// Moves over every pending page, in memory strips, and raises OnTransferImg with each.
        /// </summary>
        private void TransferPictures()
        {
            // The same object is reused, so after each MsgEndXfer Count holds the pages left: for
            // three pages it reads 2, 1, then 0, which ends the loop.
            TwPendingXfers pxfr = new TwPendingXfers();
            do
            {
                Bitmap img = TransferPicture();
                if (img == null)
                {
                    // A failed page resets the source, dropping any pages left, and ProcessEvent
                    // then closes it.
                    DSMpending(appid, srcds, TwDG.Control, DatPendingXfers, MsgReset, pxfr);
                    return;
                }
                // The page is ended before the event is raised, so the source already knows the
                // page is done while the handler runs.
                DSMpending(appid, srcds, TwDG.Control, DatPendingXfers, MsgEndXfer, pxfr);
                if (OnTransferImg != null)
                {
                    OnTransferImg(img);
                }
            }
            while (pxfr.Count != 0);
        }

        private Bitmap TransferPicture()
        {
            TwImageInfo info = new TwImageInfo();
            TwSetupMemXfer setup = new TwSetupMemXfer();
            // Image info supplies the bitmap size; the setup call supplies the buffer sizes the
            // source accepts.
            if (DSMinfo(appid, srcds, TwDG.Image, DatImageInfo, MsgGet, info) != RcSuccess
                || DSMsetup(appid, srcds, TwDG.Control, DatSetupMemXfer, MsgGet, setup) != RcSuccess)
            {
                return null;
            }
            Bitmap img = new Bitmap(info.ImageWidth, info.ImageLength, PixelFormat.Format24bppRgb);
            BitmapData data = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            // Preferred is used when the source gives one; otherwise MinBufSize. For example,
            // Preferred 0 with MinBufSize 65536 gives a 64 KB buffer.
            uint size = setup.Preferred > 0 ? setup.Preferred : setup.MinBufSize;
            IntPtr buffer = Marshal.AllocHGlobal((int)size);
            int rc;
            try
            {
                do
                {
                    // A new descriptor is built each pass, since the source writes the strip's
                    // rows, columns and offsets into it.
                    TwImageMemXfer xfer = new TwImageMemXfer { Flags = TwmfAppOwns | TwmfPointer, Length = size, TheMem = buffer };
                    rc = DSMmemxfer(appid, srcds, TwDG.Image, DatImageMemXfer, MsgGet, xfer);
                    // On an error the loop stops early; rc then differs from RcXferDone and the
                    // partial bitmap is thrown away below.
                    if (rc != RcSuccess && rc != RcXferDone)
                    {
                        break;
                    }
                    // Each strip is rows of R, G, B; the bitmap keeps B, G, R.
                    byte[] row = new byte[xfer.BytesPerRow];
                    for (int y = 0; y < xfer.Rows; y++)
                    {
                        // Row y of the strip starts at y * BytesPerRow. With 7500 bytes per row,
                        // row 2 starts at byte 15000.
                        Marshal.Copy(buffer + (int)(y * xfer.BytesPerRow), row, 0, row.Length);
                        for (int x = 0; x < xfer.Columns; x++)
                        {
                            byte r = row[x * 3];
                            row[x * 3] = row[x * 3 + 2];
                            row[x * 3 + 2] = r;
                        }
                        // The destination is image line YOffset + y, moved in by XOffset pixels.
                        // With Stride 7500, YOffset 100 and y 2, the row is written at byte 765000
                        // of the bitmap.
                        Marshal.Copy(row, (int)(xfer.XOffset * 3), data.Scan0 + (int)((xfer.YOffset + y) * data.Stride + xfer.XOffset * 3), (int)(xfer.Columns * 3));
                    }
                }
                while (rc == RcSuccess);
            }
            finally
            {
                // The buffer is freed and the bitmap unlocked even when a call throws.
                Marshal.FreeHGlobal(buffer);
                img.UnlockBits(data);
            }
            if (rc != RcXferDone)
            {
                img.Dispose();
                return null;
            }
            // TW_FIX32: the whole part is the low 16 bits.
            img.SetResolution((short)info.XResolution, (short)info.YResolution);
            return img;
        }

        /// <summary>
        /// Steps are undone in reverse order and each is guarded by its flag, so repeated calls do
        /// nothing more.
        /// </summary>
        private void CloseSrc()
        {
            if (dsEnabled)
            {
                // The timer and the filter are stopped first, so no ProcessEvent call reaches a
                // source that is being disabled.
                poll.Stop();
                Application.RemoveMessageFilter(this);
                DSMuserif(appid, srcds, TwDG.Control, DatUserInterface, MsgDisableDS, new TwUserInterface());
                dsEnabled = false;
            }
            if (dsOpen)
            {
                DSMident(appid, IntPtr.Zero, TwDG.Control, DatIdentity, MsgCloseDS, srcds);
                dsOpen = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The source is closed before the manager, which is closed with the same window handle
            // it was opened with.
            CloseSrc();
            if (dsmOpen)
            {
                DSMparent(appid, IntPtr.Zero, TwDG.Control, DatParent, MsgCloseDSM, ref hwnd);
                dsmOpen = false;
            }
            // The timer is a managed object, so it is disposed only on the disposing path.
            if (disposing)
            {
                poll.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
