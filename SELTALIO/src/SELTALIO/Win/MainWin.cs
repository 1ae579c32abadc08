/*
 * Hosts a web page in a desktop window and exposes the form's public methods to the page's script
 * as "external". Through them the page drives ID-card and RF-card readers, photo, fingerprint and
 * signature dialogs, scanning, uploads, downloads, FastReport printing, local storage and the
 * window itself. The constructor applies config to the window frame, clears the temps folder,
 * loads the configured URL in a CefSharp WebView and starts a background HttpListener on a free
 * loopback port that serves locally saved files by id. Device work runs through _ShowFormStatus
 * and passes results back in captured locals. Results come back as JSON strings built by WebTools,
 * and "" or "0" means nothing was obtained.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;

using System.IO;
using DorsaVo.BaseCom;
using DorsaVo.BaseCom.Util;
using DorsaVo.BaseCom.Model;
using System.Runtime.InteropServices;
using FastReport;
using System.Data;

using SELTALIO.Win.BLL;

namespace SELTALIO.Win
{
    [ComVisible(true)]
    public partial class MainWin : DevComponents.DotNetBar.Office2007Form
    {
        /**
         * 2023-09-18 添加cefSharp
         */
        private object wbMain;
        /// <summary>
        /// Set only by InitIEWeb, which docks an IE WebBrowser and gives it this form as its
        /// scripting object.
        /// </summary>
        private WebBrowser wbMain_IE;   //内置IE浏览器控件

        private static Action bk;       //后台运行方法

        /// <summary>
        /// Shared settings instance; its string flags ("1", "2", "3") pick window behaviour and
        /// which device class or dialog each script call uses.
        /// </summary>
        private Config config;
        private string httpFileUrlHead;
        /// <summary>
        /// Win32 style accessors; the constructor reads the current style bits and ORs extra bits
        /// into them.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong", CharSet = CharSet.Auto)]
        public static extern int GetWindowLong(HandleRef hWnd, int nIndex);
        [DllImport("user32.dll", EntryPoint = "SetWindowLong", CharSet = CharSet.Auto)]
        public static extern IntPtr SetWindowLong(HandleRef hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Flag for the OnSizeChanged workaround: set when the window is minimized and cleared by
        /// the next non-minimized size change.
        /// </summary>
        private bool iswbmaximized;
        public MainWin()
        {
            // Config.config is read before InitializeComponent, but title and window state are
            // applied afterwards, so they override the designer values.
            config = Config.config;
            httpFileUrlHead = "";
            InitializeComponent();

            // Only a non-empty configured title replaces the designer caption.
            if (config.title != "")
            {
                this.Text = config.title;
            }

            // GWL_STYLE selects the window style word; WS_SYSMENU and WS_MINIMIZEBOX are added
            // back after the border is removed, so the borderless window keeps a system menu and
            // minimize box.
            int GWL_STYLE = -16;
            int WS_SYSMENU = 0x00080000;
            int WS_MINIMIZEBOX = 0x00020000;
            if (config.ishidewinborder == "1")
            {
                this.FormBorderStyle = FormBorderStyle.None;
                // For any windowstate other than "3", maximized size is capped at the working
                // area; with "3" the borderless window may cover the whole screen.
                if (config.windowstate != "3")  //最大化时会遮挡工作列表，采用这种方式进行修正
                {
                    this.MaximumSize = new Size(SystemInformation.WorkingArea.Width, SystemInformation.WorkingArea.Height);
                }
                // Reading this.Handle creates the native window here, before the form is shown, so
                // the style change applies to the real handle.
                HandleRef hRef = new HandleRef(this, this.Handle);
                int windowStyleL = GetWindowLong(hRef, GWL_STYLE);
                SetWindowLong(hRef, GWL_STYLE, windowStyleL | WS_SYSMENU | WS_MINIMIZEBOX);
            }

            // Only "1" gives a normal window; any other value, including "" and "3", starts
            // maximized.
            this.WindowState = (config.windowstate != "1" ? FormWindowState.Maximized : FormWindowState.Normal);

            string startpath = Application.StartupPath;
            // On a comma in the startup path the constructor returns after the warning, so neither
            // the browser nor the file listener is created and the form opens empty.
            if (startpath.IndexOf(',') >= 0)
            {
                MessageBox.Show("请勿将程序放至带逗号的文件路径下");
                return;
            }
            try
            {
                // The temps folder is removed recursively on every start; a missing folder or
                // locked files raise errors that are ignored.
                Directory.Delete(Path.Combine(Application.StartupPath, "temps"), true);
            }
            catch
            {
            }

            string url = config.weburl;
            // Only the literal "test.html" is resolved against the program folder; any other value
            // is given to the browser unchanged.
            if (url == "test.html")
            {
                url = Path.Combine(Application.StartupPath, url);
            }

            this.InitChromeWeb(url);

            // The listener binds on its own thread, so getLocalUrl can be called before
            // httpFileUrlHead is set and then yields only "?fn=...".
            InitHttpListener();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // The first branch runs on the first minimize; the second runs on the next restore or
            // maximize.
            if (!this.iswbmaximized && base.WindowState == FormWindowState.Minimized)   //第一次正常窗体最大化后，最小化
            {
                this.iswbmaximized = true;
            }
            else if (this.iswbmaximized && base.WindowState != FormWindowState.Minimized)   //必须每次进行这个处理，保证窗体还原有效
            {
                // Trace: the inner assignment to Minimized re-enters this method with the flag
                // still true and the state minimized, so neither branch fires. The flag is then
                // cleared, and restoring fws re-enters with the flag false, so the cycle ends
                // after one extra minimize/restore pair.
                FormWindowState fws = base.WindowState;
                base.WindowState = FormWindowState.Minimized;
                this.iswbmaximized = false;
                base.WindowState = fws;
            }
        }

        private void InitHttpListener()
        {
            // A background thread does not keep the process alive, and the blocking GetContext
            // loop must stay off the UI thread.
            Thread thd = new Thread(RunHttpListener)
            {
                IsBackground = true
            };
            thd.Start();
        }

        private void RunHttpListener()
        {
            try
            {
                HttpListener httpListener = null;
                while (true)
                {
                    try
                    {
                        //获取随机端口
                        var tcpLister = new TcpListener(new IPEndPoint(IPAddress.Any, 0));
                        // Binding to port 0 makes the OS choose a free port, and stopping the
                        // TcpListener releases it so HttpListener can claim it. If Start then
                        // fails, the loop waits and tries again with a fresh port.
                        tcpLister.Start();
                        var port = (tcpLister.LocalEndpoint as IPEndPoint).Port;
                        tcpLister.Stop();

                        httpListener = new HttpListener();
                        httpListener.AuthenticationSchemes = AuthenticationSchemes.Anonymous;
                        httpFileUrlHead = string.Format("http://127.0.0.1:{0}/localfile/", port);
                        httpListener.Prefixes.Add(httpFileUrlHead);
                        httpListener.Start();
                    }
                    catch (Exception)
                    {
                        // Retries every 1111 ms for as long as starting fails, so the outer catch
                        // sees only errors from the serving loop below.
                        Thread.Sleep(1111);
                        continue;
                    }
                    break;
                }
                while (true)
                {
                    // GetContext blocks until a request arrives. Each request gets its own
                    // background thread, so one slow file read does not hold up the others.
                    HttpListenerContext cxt = httpListener.GetContext();
                    Thread thd = new Thread(DoHttpListenerTask)
                    {
                        IsBackground = true
                    };
                    thd.Start(cxt);
                }
            }
            catch (Exception)
            {
                // The failure message is marshalled to the UI thread with Invoke, because the
                // listener thread cannot show forms itself.
                this.Invoke((Action)(() =>
                {
                    MessageBox.Show("无法开启本地文件服务监听，部分功能显示将不正常");
                }));
            }
        }

        private void DoHttpListenerTask(object _ctx)
        {
            try
            {
                // Each request is answered from the fn query value: it is trimmed, mapped to a
                // path by UploadUtil.GetLocalFileName and sent back as raw bytes with no content
                // type set.
                HttpListenerContext httpCxt = (HttpListenerContext)_ctx;
                try
                {
                    var action = httpCxt.Request.QueryString["action"];  //action=相应的方法名 不同的作用
                    byte[] buffer = new byte[] { };
                    string localfileid = httpCxt.Request.QueryString["fn"].Trim();
                    localfileid = UploadUtil.GetLocalFileName(localfileid);
                    buffer = File.ReadAllBytes(localfileid);
                    httpCxt.Response.OutputStream.Write(buffer, 0, buffer.Length);
                }
                catch (Exception)
                {
                    // Any failure, such as a missing fn (Trim on null), an unknown id or an
                    // unreadable file, ends the request with an empty 404.
                    httpCxt.Response.StatusCode = 404;
                }
                finally
                {
                    // The response is always closed, so the client never waits on an open
                    // connection.
                    httpCxt.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 初始化IE控件
        /// </summary>
        private bool InitIEWeb(string url)
        {
            // Returns false without adding the control when the IE engine's major version is below
            // 8; otherwise it docks the browser and returns true.
            wbMain_IE = new WebBrowser();

            int ieversion = wbMain_IE.Version.Major;
            if (ieversion < 8)
            {
                MessageBox.Show("请安装IE8或以上版本浏览器");
                return false;
            }

            wbMain_IE.AllowWebBrowserDrop = false;
            wbMain_IE.IsWebBrowserContextMenuEnabled = false;   //取消右键菜单
            // ObjectForScripting needs a COM-visible object, which is why the class carries
            // [ComVisible(true)].
            wbMain_IE.ObjectForScripting = this;
            wbMain_IE.PreviewKeyDown += new PreviewKeyDownEventHandler(wbMain_IE_PreviewKeyDown);
            wbMain_IE.Dock = DockStyle.Fill;
            wbMain_IE.Navigate(url);
            this.Controls.Add(wbMain_IE);
            return true;
        }

        private void wbMain_IE_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Tab is left alone, and C or V pressed with Control keep their default handling;
            // every other key is marked as an input key so the browser control receives it instead
            // of the form.
            if (!e.IsInputKey && e.KeyCode != Keys.Tab)
            {
                if (e.KeyCode == Keys.C || e.KeyCode == Keys.V)
                {
                    if (e.Control)  //为了使复制粘贴可以进行
                    {

                    }
                    else    //其余方式不能通过e.IsInputKey = true;
                    {
                        e.IsInputKey = true;
                    }
                }
                else
                {
                    e.IsInputKey = true;
                }
            }
        }

        /// <summary>
        /// 初始化Chrome控件
        /// </summary>
        private void InitChromeWeb(string url)
        {
            CefSharp.BrowserSettings setting = new CefSharp.BrowserSettings();
            // The WebView starts loading url as soon as it is constructed.
            CefSharp.WinForms.WebView web = new CefSharp.WinForms.WebView(url, setting);
            web.Dock = DockStyle.Fill;

            // The form is registered under the same "external" name that the IE path uses, so the
            // page calls the public methods below as external.methodName(...).
            web.RegisterJsObject("external", this);
            web.LoadCompleted += wbMain_LoadCompleted;
            this.Controls.Add(web);

            this.wbMain = web;
        }

        /// <summary>
        /// Runs after every page load: history is cleared, so the page cannot navigate back to an
        /// earlier one, and the context menu is disabled by script.
        /// </summary>
        private void wbMain_LoadCompleted(object sender, CefSharp.LoadCompletedEventArgs url)
        {
            ((CefSharp.WinForms.WebView)this.wbMain).ClearHistory();

            ((CefSharp.WinForms.WebView)this.wbMain).ExecuteScript("document.oncontextmenu = function(){return false;}");
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // The process is killed right after the FormClosing event, so a handler that sets
            // e.Cancel cannot keep it open. The kill also ends the listener and any background
            // threads at once.
            Process.GetCurrentProcess().Kill();
        }

        #region 系统自带方法

        public string getLocalUrl(string local_id)
        {
            return this.httpFileUrlHead + "?fn=" + local_id;
        }

        /// <summary>
        /// 读取身份证信息
        /// </summary>
        public string getSfzInfo()
        {
            // The setting "2" switches to the PersonICard reader in getSfzInfo2; any other value
            // uses PersonICard2 below.
            if(config.sfzdkq_type== "2")
            {
                return this.getSfzInfo2();
            }
            string rstr = "";
            Action readmethod = (() =>
            {
                Image img;
                byte[] imgbuffer;
                string local_id;
                try
                {
                    BaseDataModel _emp = null;
                    // The reader call is wrapped in Invoke, so it runs on the UI thread whichever
                    // thread FormStatus uses for readmethod.
                    this.Invoke((Action)(() =>
                    {
                        _emp = PersonICard2.GetPersonInfo();
                    }));

                    // The photo is turned into bytes and saved through UploadUtil, and the column
                    // is replaced by photo_local_id. The JSON therefore carries only an id, which
                    // the page turns into a URL with getLocalUrl.
                    img = ((Image)_emp["photo"]);
                    imgbuffer = FileTools.ConvertImageToBuffer(img);
                    _emp.RemoveColumn("photo");
                    img.Dispose();
                    local_id = UploadUtil.SaveLocalFile(imgbuffer);
                    _emp.SetColumnValue("photo_local_id", local_id);
                    rstr = WebTools.ConvertToJsonStr(_emp);
                }
                catch (Exception ex)
                {
                    // Any failure, including a null record from the reader, shows an alert and
                    // leaves rstr as "".
                    this.Invoke((Action)(() =>
                    {
                        this.alert("未获取到身份证信息，" + ex.Message, "获取身份证失败");
                    }));
                }
            });
            // rstr is read after the modal status window closes; it holds JSON only if readmethod
            // got that far.
            this._ShowFormStatus("读取身份证信息提示", "正在读取身份证信息，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 华视身份证阅读器model2中的数据
        /// </summary>
        public string getSfzInfo2()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                // The fixed argument 1001 is passed straight to PersonICard.GetPersonInfo. A null
                // result shows an alert and leaves rstr as "".
                BaseDataModel _emp = PersonICard.GetPersonInfo(1001);
                if (_emp != null)
                {
                    Image img = ((Image)_emp["photo"]);
                    byte[] imgbuffer = FileTools.ConvertImageToBuffer(img);
                    _emp.RemoveColumn("photo");
                    img.Dispose();
                    string local_id = UploadUtil.SaveLocalFile(imgbuffer);
                    _emp.SetColumnValue("photo_local_id", local_id);
                    rstr = WebTools.ConvertToJsonStr(_emp);
                }
                else
                {
                    Action ac = (Action)(() =>
                    {
                        this.alert("未获取到身份证信息，请检查……", "获取身份证失败");
                    });
                    this.Invoke(ac);
                }
            });
            this._ShowFormStatus("读取身份证信息提示", "正在读取身份证信息，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 读取身份证号码信息
        /// </summary>
        public string getSfzmhm()
        {
            // Reads the card directly on the calling thread with no status window. It always
            // returns JSON with flag "1" or "0" and a msg, even when the reader throws.
            BaseDataModel _emp = null;
            try
            {
                if (this.config.sfzdkq_type == "2")
                {
                    _emp = PersonICard.GetPersonInfo(1001);
                }
                else
                {
                    _emp = PersonICard2.GetPersonInfo();
                }
                if (_emp != null)
                {
                    _emp.SetColumnValue("flag", "1");
                    _emp.SetColumnValue("msg", "获取成功");
                }
                else
                {
                    _emp = new BaseDataModel();
                    _emp.SetColumnValue("flag", "0");
                    _emp.SetColumnValue("msg", "未获取到身份证信息");
                }
            }
            catch (Exception ex)
            {
                _emp = new BaseDataModel();
                _emp.SetColumnValue("flag", "0");
                _emp.SetColumnValue("msg", ex.Message);
            }
            return WebTools.ConvertToJsonStr(_emp);
        }

        /// <summary>
        /// 现场拍照获取照片
        /// </summary>
        public string getSfzPhoto()
        {
            // zpsxt_type "2" selects the GetSfzPhoto form through getSfzPhoto2; any other value
            // uses GetSfzPhoto2.
            if (this.config.zpsxt_type == "2")
            {
                return this.getSfzPhoto2();
            }
            else
            {
                // The same pattern is used by every capture dialog below: show the form modally,
                // read data after it closes, dispose it, and return "" when data is null.
                GetSfzPhoto2 frm = new GetSfzPhoto2();
                frm.ShowDialog();
                BaseDataModel _emp = frm.data;
                frm.Dispose();
                if (_emp == null)
                {
                    return "";
                }
                return WebTools.ConvertToJsonStr(_emp);
            }
        }
        public string getSfzPhoto2()
        {
            GetSfzPhoto frm = new GetSfzPhoto();
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }

        /// <summary>
        /// 写字板获取签名
        /// </summary>
        public string getPenSign()
        {
            GetPenSign frm = new GetPenSign();
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }

        /// <summary>
        /// 考试指纹采集
        /// </summary>
        public string getKsZW()
        {
            // Fingerprint capture uses the same zpsxt_type switch: "2" selects GetKsZW, any other
            // value GetKsZW2, both with zwtype "01".
            if(this.config.zpsxt_type=="2")
            {
                return this.getKsZW2();
            }
            BaseDataModel _emp = null;

            GetKsZW2 frm = new GetKsZW2();
            frm.zwtype = "01";
            frm.ShowDialog();
            _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            else
            {
                return WebTools.ConvertToJsonStr(_emp);
            }
        }
        public string getKsZW2()
        {
            GetKsZW frm = new GetKsZW();
            frm.zwtype = "01";
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }
        public string getKsZW3()
        {
            GetKsZW3 frm = new GetKsZW3();
            frm.zwtype = "01";
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }
        public string getKsZWOther(string sbnum)
        {
            GetKsZW frm = new GetKsZW();
            // Same as getKsZW2 except that the page chooses zwtype through sbnum.
            frm.zwtype = sbnum;
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if(_emp==null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }

        /// <summary>
        /// 人员指纹采集
        /// </summary>
        public string getZW(string sbnum)
        {
            GetZW frm = new GetZW();
            frm.zwtype = sbnum;
            frm.ShowDialog();
            BaseDataModel _emp = frm.data;
            frm.Dispose();
            if (_emp == null)
            {
                return "";
            }
            return WebTools.ConvertToJsonStr(_emp);
        }

        public void checkZW(string sbnum, string zw)
        {
            // An empty fingerprint string only warns and opens no dialog; a null zw would pass
            // this check.
            if (zw == "")
            {
                this.alert("无指纹信息……", "警告");
                return;
            }
            GetZW frm = new GetZW();
            // Check mode: the form is given the stored fingerprint to compare against, and nothing
            // is returned to the page.
            frm.IsCheckZW = true;
            frm.zwtype = sbnum;
            frm.checkzwstr = zw;
            frm.ShowDialog();
            frm.Dispose();
        }

        /// <summary>
        /// 读取卡片标识
        /// </summary>
        public string getCardSN()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    // KMCard.ReadSn runs inside the status window; its value is returned as {"sn":
                    // ...}, and any exception becomes an alert with "" returned.
                    var sncode = KMCard.ReadSn();
                    BaseDataModel _emp = new BaseDataModel();
                    _emp.SetColumnValue("sn", sncode);
                    rstr = WebTools.ConvertToJsonStr(_emp);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("卡片信息提示", "正在读取卡片序列号，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 初始化卡片标识
        /// </summary>
        public string initCardSN()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    // Same flow as getCardSN, but the sn comes from KMCard.InitSn.
                    var sncode = KMCard.InitSn();
                    BaseDataModel _emp = new BaseDataModel();
                    _emp.SetColumnValue("sn", sncode);
                    rstr = WebTools.ConvertToJsonStr(_emp);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("卡片信息提示", "正在初始化卡片序列号，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 读取卡片信息
        /// </summary>
        public string getCardInfo()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    // The whole card record from KMCard.ReadCardInfo is serialized as it is.
                    var cardinfo = KMCard.ReadCardInfo();
                    rstr = WebTools.ConvertToJsonStr(cardinfo);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("读取卡片信息提示", "正在读取卡片信息，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 写入卡片信息
        /// </summary>
        public string writeCardInfo(string sfzmhm, string sid)
        {
            // Arguments are decoded before the lambda captures them, so the card receives commas
            // where the page sent backquotes.
            sfzmhm = this._GetTrueString(sfzmhm);
            sid = this._GetTrueString(sid);
            string flag = "0";
            Action readmethod = (() =>
            {
                try
                {
                    KMCard.WriteUserInfo(sfzmhm, sid);
                    // The flag becomes "1" only if WriteUserInfo returned without throwing; the
                    // page gets "0" otherwise.
                    flag = "1";
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("写入卡片提示", "正在写入卡片信息，请稍候……", readmethod);
            return flag;
        }

        //射频卡部分-----------------
        /// <summary>
        /// 初始化卡片
        /// </summary>
        public string initCard_Rf()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    // The value from KMCard_Rf.InitPassword is returned to the page as {"sn":
                    // ...}.
                    var sncode = KMCard_Rf.InitPassword();
                    BaseDataModel _emp = new BaseDataModel();
                    _emp.SetColumnValue("sn", sncode);
                    rstr = WebTools.ConvertToJsonStr(_emp);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("卡片信息提示", "正在初始化卡片，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 读取卡片信息
        /// </summary>
        public string getCardInfo_Rf()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    var cardinfo = KMCard_Rf.ReadCardInfo();
                    rstr = WebTools.ConvertToJsonStr(cardinfo);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("读取卡片信息提示", "正在读取卡片信息，请稍候……", readmethod);
            return rstr;
        }
        /// <summary>
        /// 读取卡片信息 2
        /// </summary>
        public string getCardInfo2_Rf()
        {
            string rstr = "";
            Action readmethod = (() =>
            {
                try
                {
                    // Same as getCardInfo_Rf but reads through KMCard_Rf.ReadCardInfo2.
                    var cardinfo = KMCard_Rf.ReadCardInfo2();
                    rstr = WebTools.ConvertToJsonStr(cardinfo);
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("读取卡片信息提示", "正在读取卡片信息，请稍候……", readmethod);
            return rstr;
        }

        /// <summary>
        /// 写入卡片信息
        /// </summary>
        public string writeCardInfo_Rf(string sfzmhm, string sid, string xm)
        {
            sfzmhm = this._GetTrueString(sfzmhm);
            sid = this._GetTrueString(sid);
            xm = this._GetTrueString(xm);
            string flag = "0";
            Action readmethod = (() =>
            {
                try
                {
                    // Writes the ID number, sid and name; the flag reports success as in
                    // writeCardInfo.
                    KMCard_Rf.WriteUserInfo(sfzmhm, sid, xm);
                    flag = "1";
                }
                catch (Exception ex)
                {
                    this.Invoke((Action)(() =>
                    {
                        this.alert(ex.Message, "警告");
                    }));
                }
            });
            this._ShowFormStatus("写入卡片提示", "正在写入卡片信息，请稍候……", readmethod);
            return flag;
        }

        /// <summary>
        /// 打印模版设计
        /// </summary>
        public void printModelDesign(string printnum)
        {
            printnum = this._GetTrueString(printnum);
            // A single null argument to a params string[] parameter is passed as a null array, so
            // _PrintModelDesign takes its branch that builds data from the template itself.
            this._PrintModelDesign(printnum, null);
        }
        public void printModelDesign1(string printnum, string jsonstr1)
        {
            // The numbered variants give script fixed argument counts; each decodes backquotes and
            // forwards its JSON strings in order as table01, table02 and so on.
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            this._PrintModelDesign(printnum, jsonstr1);
        }
        public void printModelDesign2(string printnum, string jsonstr1, string jsonstr2)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            this._PrintModelDesign(printnum, jsonstr1, jsonstr2);
        }
        public void printModelDesign3(string printnum, string jsonstr1, string jsonstr2, string jsonstr3)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            this._PrintModelDesign(printnum, jsonstr1, jsonstr2, jsonstr3);
        }
        public void printModelDesign4(string printnum, string jsonstr1, string jsonstr2, string jsonstr3, string jsonstr4)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            jsonstr4 = this._GetTrueString(jsonstr4);
            this._PrintModelDesign(printnum, jsonstr1, jsonstr2, jsonstr3, jsonstr4);
        }
        private void _PrintModelDesign(string printnum, params string[] jsonstrs)
        {
            string modelpath = Path.Combine(Application.StartupPath, "printmodel");
            if (!Directory.Exists(modelpath))
            {
                Directory.CreateDirectory(modelpath);
            }
            // For example, printnum "A1" maps to printmodel\A1.frx under the program folder, which
            // is created if missing.
            string modelfile = Path.Combine(modelpath, printnum + ".frx");
            Report report = new Report();
            if (!File.Exists(modelfile))
            {
                // Only Yes goes on; No or Cancel returns without opening the designer. A new
                // report gets an empty table01 so the designer has a data source to start from.
                var mareg = MessageBox.Show("无打印模版文件" + printnum + ".frx，是否创建新的模版文件？", "模版设计警告", MessageBoxButtons.YesNoCancel);
                if (!(mareg == DialogResult.Yes))
                {
                    return;
                }
                DataSet ds = new DataSet();
                DataTable dt = new DataTable();
                dt.TableName = "table01";
                ds.Tables.Add(dt);
                report.RegisterData(ds);
            }
            else
            {
                report.Load(modelfile);
            }
            // Each JSON array becomes a table named from its position: i=0 gives "table01", and
            // i=9 gives "table10" through the "00" format.
            if (jsonstrs != null)   //使用对应jsonstrs设计模版后加载数据
            {
                DataSet ds = new DataSet();
                for (int i = 0; i < jsonstrs.Length; i++)
                {
                    string jstr = jsonstrs[i].Trim();
                    var _emps = WebTools.ConvertFromJsonStr(jstr);
                    DataTable dt = BaseDataModel.ListToDataTable(_emps);
                    dt.TableName = "table" + (i + 1).ToString("00");
                    ds.Tables.Add(dt);
                }
                report.RegisterData(ds);
            }
            else    //使用模版内使用的数据加载出来
            {
                // Without page data, every table data source in the template gets one sample row
                // in which each column holds its own name, so the designer shows field names.
                // Sources that are not TableDataSource fail the cast and are skipped.
                DataSet ds = new DataSet();
                for (int i = 0; i < report.Dictionary.DataSources.Count; i++)
                {
                    BaseDataModel _emp;
                    try
                    {
                        FastReport.Data.TableDataSource tds = (FastReport.Data.TableDataSource)report.Dictionary.DataSources[i];
                        _emp = new BaseDataModel();
                        for (int j = 0; j < tds.Columns.Count; j++)
                        {
                            _emp.SetColumnValue(tds.Columns[j].Name, tds.Columns[j].Name);
                        }
                        var dt = BaseDataModel.ListToDataTable(new List<BaseDataModel>() { _emp });
                        dt.TableName = tds.Name;
                        ds.Tables.Add(dt);
                    }
                    catch
                    {
                    }
                }
                report.RegisterData(ds);
            }
            for (int i = 0; i < report.Dictionary.DataSources.Count; i++)
            {
                // All registered sources are enabled so they appear in the designer's data tree.
                report.Dictionary.DataSources[i].Enabled = true;
            }
            Thread thd = new Thread(delegate ()
            {
                // The new thread at once Invokes back to the UI thread. The designer therefore
                // opens only after this call returns to the page, and the report is disposed on
                // the worker thread once the designer closes.
                this.Invoke((Action)(() =>
                {
                    report.Design();
                }));
                report.Dispose();
            })
            {
                IsBackground = true
            };
            thd.Start();
        }

        /// <summary>
        /// 打印预览
        /// </summary>
        public void printView(string printnum, string jsonstr1)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            this._PrintView(printnum, jsonstr1);
        }
        public void printView2(string printnum, string jsonstr1, string jsonstr2)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            this._PrintView(printnum, jsonstr1, jsonstr2);
        }
        public void printView3(string printnum, string jsonstr1, string jsonstr2, string jsonstr3)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            this._PrintView(printnum, jsonstr1, jsonstr2, jsonstr3);
        }
        public void printView4(string printnum, string jsonstr1, string jsonstr2, string jsonstr3, string jsonstr4)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            jsonstr4 = this._GetTrueString(jsonstr4);
            this._PrintView(printnum, jsonstr1, jsonstr2, jsonstr3, jsonstr4);
        }
        private void _PrintView(string printnum, params string[] jsonstrs)
        {
            // _GetReport returns null when the template file is missing; by then it has already
            // started the designer for that template.
            Report report = this._GetReport(printnum, jsonstrs);

            if (report == null)
            {
                this.alert("无打印模版", "打印加载失败");
                return;
            }

            Thread thd = new Thread(delegate ()
            {
                // As in the designer path, the preview runs on the UI thread after this call
                // returns. Show(true) is modal, so Dispose waits until the preview closes.
                this.Invoke((Action)(() =>
                {
                    try
                    {
                        report.Show(true);
                    }
                    catch (Exception ex)
                    {
                        this.alert(ex.Message, "打印加载失败");
                    }
                }));
                report.Dispose();
            })
            {
                IsBackground = true
            };
            thd.Start();
        }

        /// <summary>
        /// 直接打印
        /// </summary>
        public void print(string printnum, string jsonstr1)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            this._Print(printnum, jsonstr1);
        }
        public void print2(string printnum, string jsonstr1, string jsonstr2)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            this._Print(printnum, jsonstr1, jsonstr2);
        }
        public void print3(string printnum, string jsonstr1, string jsonstr2, string jsonstr3)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            this._Print(printnum, jsonstr1, jsonstr2, jsonstr3);
        }
        public void print4(string printnum, string jsonstr1, string jsonstr2, string jsonstr3, string jsonstr4)
        {
            printnum = this._GetTrueString(printnum);
            jsonstr1 = this._GetTrueString(jsonstr1);
            jsonstr2 = this._GetTrueString(jsonstr2);
            jsonstr3 = this._GetTrueString(jsonstr3);
            jsonstr4 = this._GetTrueString(jsonstr4);
            this._Print(printnum, jsonstr1, jsonstr2, jsonstr3, jsonstr4);
        }
        private void _Print(string printnum, params string[] jsonstrs)
        {
            Report report = this._GetReport(printnum, jsonstrs);

            if (report == null)
            {
                this.alert("无打印模版", "打印加载失败");
                return;
            }
            // Prints at once without the print dialog, synchronously on the calling thread, and
            // disposes the report afterwards.
            report.PrintSettings.ShowDialog = false;
            report.Print();

            report.Dispose();
        }

        private Report _GetReport(string printnum, params string[] jsonstrs)
        {
            string modelpath = Path.Combine(Application.StartupPath, "printmodel");
            if (!Directory.Exists(modelpath))
            {
                Directory.CreateDirectory(modelpath);
            }
            string modelfile = Path.Combine(modelpath, printnum + ".frx");
            // A missing template starts the designer with the same JSON data and returns null, so
            // the caller only shows its alert.
            if (!File.Exists(modelfile))
            {
                this._PrintModelDesign(printnum, jsonstrs);
                return null;
            }
            Report report = new Report();
            report.Load(modelfile);

            DataSet ds = new DataSet();
            for (int i = 0; i < jsonstrs.Length; i++)
            {
                string jstr = jsonstrs[i].Trim();
                var _emps = WebTools.ConvertFromJsonStr(jstr);
                _emps.ForEach(_data =>
                {
                    // Values in columns whose names end with _buffer are decoded from base64 into
                    // byte[] so the template can use them as binary data. Invalid base64 makes the
                    // value null through _getBufferFromBase64.
                    _data.columnDataList.ForEach(_cvi =>    //检查所有以_buffer结束的列名，将base64字符串转为对应的字符串
                    {
                        try
                        {
                            if (_cvi.Name.EndsWith("_buffer"))
                            {
                                _cvi.Value = _getBufferFromBase64(_cvi.ValueStr);
                            }
                        }
                        catch
                        {

                        }
                    });
                });
                DataTable dt = BaseDataModel.ListToDataTable(_emps);
                // This uses the same table01, table02 naming as the designer, so a template
                // designed with JSON data binds to these tables.
                dt.TableName = "table" + (i + 1).ToString("00");
                ds.Tables.Add(dt);
            }
            report.RegisterData(ds);
            return report;
        }

        /// <summary>
        /// 扫描
        /// </summary>
        /// <param name="jsonstr">扫描的相关信息，必须为BaseDataModel的列表中第一项为证件号码的属性，第二项为姓名的属性，信息采集后将扫描的文件地址以ScanPaths格式串返回到对应的信息中，格式：path1,path2……</param>
        public string scan(string jsonstr)
        {
            // gpy_type "2" goes to scan2, which follows the same steps.
            if(this.config.gpy_type== "2")
            {
                return this.scan2(jsonstr);
            }
            // An empty list returns "" without opening the scanner window.
            List<BaseDataModel> datas = WebTools.ConvertFromJsonStr(jsonstr);
            if (datas.Count==0)
            {
                return "";
            }
            Twain.MainWin frm = new Twain.MainWin();
            // Only the first record goes to the scanner window. GetRange copies references, so
            // fields the window sets on that record appear when the whole datas list is
            // serialized.
            frm.DocumentList = datas.GetRange(0, 1);
            frm.ShowDialog();
            bool iscomplete = frm.IsComplete;
            frm.Dispose();
            string rstr = "";
            if (iscomplete)
            {
                // The updated list is returned only when the window reports IsComplete; otherwise
                // the result is "".
                rstr = WebTools.ConvertToJsonStr(datas);
            }
            return rstr;
        }
        public string scan2(string jsonstr)
        {
            List<BaseDataModel> datas = WebTools.ConvertFromJsonStr(jsonstr);
            if (datas.Count == 0)
            {
                return "";
            }
            Twain.MainWin frm = new Twain.MainWin();
            frm.DocumentList = datas.GetRange(0, 1);
            frm.ShowDialog();
            bool iscomplete = frm.IsComplete;
            frm.Dispose();
            string rstr = "";
            if (iscomplete)
            {
                rstr = WebTools.ConvertToJsonStr(datas);
            }
            return rstr;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        public string uploadFile(string _istest, string uploadurl, string local_ids)
        {
            bool istest = _istest == "1";
            // Ids come comma-separated: "a,b" gives two UploadItems, and an empty or blank string
            // returns "" at once. A null local_ids throws on Trim.
            local_ids = local_ids.Trim();
            if (local_ids == "")
            {
                return "";
            }
            string[] arr = local_ids.Split(',');
            List<UploadItem> uis = new List<UploadItem>();
            for (int i = 0; i < arr.Length; i++)
            {
                UploadItem ui = new UploadItem();
                ui.local_id = arr[i];
                uis.Add(ui);
            }
            UploadImgFile frm = new UploadImgFile();
            frm.uilist = uis;
            frm.UploadUrl = uploadurl;
            // _istest "1" turns on the upload form's test flag; any other value turns it off.
            frm.IsTest = istest;

            frm.ShowDialog();
            var iscomplete = frm.IsComplete;
            frm.Dispose();

            if (!iscomplete)
            {
                return "";
            }
            // The upload form fills upload_id and upload_path on the same UploadItem objects;
            // results come back in input order together with each local_id.
            List<BaseDataModel> _emps = new List<BaseDataModel>();
            for (int i = 0; i < uis.Count; i++)
            {
                UploadItem ui = uis[i];
                BaseDataModel _emp = new BaseDataModel();
                _emp.SetColumnValue("local_id", ui.local_id);
                _emp.SetColumnValue("upload_id", ui.upload_id);
                _emp.SetColumnValue("upload_path", ui.upload_path);
                _emps.Add(_emp);
            }
            return WebTools.ConvertToJsonStr(_emps);
        }

        /// <summary>
        /// 登录到OA系统
        /// </summary>
        public void loginDPT(string loginurl, string poststr)
        {
            try
            {
                DPTWebClient tmpWebClient = new DPTWebClient();
                // The body is posted form-urlencoded in UTF-8. The reply must be a JSON list whose
                // first record has flag "1"; an empty list or any other flag is turned into an
                // exception.
                tmpWebClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
                byte[] senddata = System.Text.Encoding.UTF8.GetBytes(poststr);
                byte[] backbuffer = tmpWebClient.UploadData(loginurl, "POST", senddata);
                string backstr = System.Text.Encoding.UTF8.GetString(backbuffer);
                List<BaseDataModel> _emps = WebTools.ConvertFromJsonStr(backstr);
                if (_emps.Count == 0)
                {
                    throw new Exception("无登录返回信息");
                }
                string _flag = _emps[0].GetValueStr("flag");
                if (_flag != "1")
                {
                    throw new Exception(_emps[0].GetValueStr("msg"));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("登录失败：" + ex.Message);
                // Any failure, including network errors, shows the message and exits. Closing the
                // form then reaches OnFormClosing, which kills the process.
                Application.Exit();
            }
        }

        /// <summary>
        /// 下载文件
        /// </summary>
        public string downloadFile(string downloadurl, string filename)
        {
            string _flag = "0";
            try
            {
                string savepath = "";
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FileName = filename;
                string flt = "*" + Path.GetExtension(filename);
                // For example, "report.pdf" gives the filter "*.pdf|*.pdf|所有文件（*.*）|*.*", so the
                // dialog offers the file's own extension first.
                sfd.Filter = flt + "|" + flt + "|所有文件（*.*）|*.*";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    savepath = sfd.FileName;
                }
                sfd.Dispose();
                // If the dialog is cancelled, savepath stays "", nothing is downloaded and "0" is
                // returned. "1" is returned only after the bytes are written.
                if (savepath != "")
                {
                    DPTWebClient tmpWebClient = new DPTWebClient();
                    tmpWebClient.Encoding = System.Text.Encoding.UTF8;
                    byte[] backbuffer = tmpWebClient.DownloadData(downloadurl);
                    File.WriteAllBytes(savepath, backbuffer);
                    _flag = "1";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("下载文件失败：" + ex.Message);
            }
            return _flag;
        }

        /// <summary>
        /// 系统提示
        /// </summary>
        public void alert(string msg, string caption)
        {
            // Page text arrives with backquotes for commas, and both strings are decoded before
            // display.
            msg = this._GetTrueString(msg);
            caption = this._GetTrueString(caption);
            MessageBox.Show(msg, caption);
        }

        /// <summary>
        /// 系统信息确定
        /// </summary>
        public string confirm(string msg, string caption)
        {
            msg = this._GetTrueString(msg);
            caption = this._GetTrueString(caption);

            bool flag = false;
            // Returns "1" only for OK; Cancel or closing the box gives "0".
            flag = (MessageBox.Show(msg, caption, MessageBoxButtons.OKCancel) == DialogResult.OK);
            if (!flag)
            {
                return "0";
            }
            return "1";
        }

        /// <summary>
        /// 获取本地存储中的所有关键字，以逗号分隔返回
        /// </summary>
        /// <param name="fnkeystartwith">关键字开始字符</param>
        public string localMemory_GetFnKeyList(string fnkeystartwith)
        {
            // The matching keys are joined with commas, for example "k1,k2", and "" means no
            // match.
            return string.Join(",", LocalMemory.GetFnKeyList(fnkeystartwith).ToArray());
        }
        /// <summary>
        /// 获取本地存储项
        /// </summary>
        /// <param name="fnkeyex">关键字开始字符</param>
        /// <returns></returns>
        public string localMemory_Get(string fnkeyex)
        {
            try
            {
                BaseDataModel _emp = LocalMemory.Get(fnkeyex);
                if (_emp == null)
                {
                    return "";
                }
                return WebTools.ConvertToJsonStr(_emp);
            }
            catch (Exception ex)
            {
                this.alert("读取本地内容失败：" + ex.Message, "读取本地内容失败");
                return "";
            }
        }

        public string localMemory_Save(string fnkey, string jstr)
        {
            try
            {
                // Only the first record of the JSON list is saved. An empty list throws on [0],
                // which shows an alert and returns "0".
                BaseDataModel _emp = WebTools.ConvertFromJsonStr(jstr)[0];
                LocalMemory.Save(fnkey, _emp);
                return "1";
            }
            catch (Exception ex)
            {
                this.alert("保存本地内容失败：" + ex.Message, "保存本地内容失败");
                return "0";
            }
        }

        public void localMemory_Delete(string fnkey)
        {
            try
            {
                // Delete failures are swallowed, so the page gets no signal either way.
                LocalMemory.Delete(fnkey);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 获取计算机名称值（设置为验证编码）
        /// </summary>
        public string getComputerCode(string jym)
        {
            // Returns ComputerTools.ComputerCode as it is.
            string compname = ComputerTools.ComputerCode;

            return compname;
        }

        public string getFileBase64Str(string local_id)
        {
            try
            {
                // Reads the saved file behind the local id as base64; any failure, such as an
                // unknown id or an unreadable file, yields "".
                var localfileid = UploadUtil.GetLocalFileName(local_id);
                return FileTools.ConvertToBase64Str(File.ReadAllBytes(localfileid));
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void winClose()
        {
            // Close runs OnFormClosing, which kills the whole process.
            this.Close();
        }

        /// <summary>
        /// 窗口正常化
        /// </summary>
        public void winNormal()
        {
            base.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// 窗口最小化
        /// </summary>
        public void winMin()
        {
            base.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// 窗口最大化
        /// </summary>
        public void winMax()
        {
            // Maximizes the window and then calls CenterToScreen.
            base.WindowState = FormWindowState.Maximized;
            base.CenterToScreen();
        }

        /// <summary>
        /// 窗口自定义大小设置
        /// </summary>
        public void winSize(int w, int h)
        {
            // The window is returned to Normal first, because Size changes on a maximized or
            // minimized window do not show at once; the resized window is then centred.
            if (base.WindowState != FormWindowState.Normal)
            {
                base.WindowState = FormWindowState.Normal;
            }
            this.Size = new Size(w, h);
            base.CenterToScreen();
        }

        /// <summary>
        /// 窗口位置变化
        /// </summary>
        public void winLocationChange(int l, int t)
        {
            Point pt = this.Location;
            // The arguments are offsets, not coordinates: (10, -5) moves the window 10 pixels
            // right and 5 up.
            this.Location = new Point(pt.X + l, pt.Y + t);
        }

        public void setConfig()
        {
            FrmConfig frm = new FrmConfig();
            frm.ShowDialog();
            frm.Dispose();
        }

        public string getRLXX()
        {
            var frm = new frmRLSB();
            // Opens frmRLSB with sbtype "1". IsGet and data are read after Dispose, and "" is
            // returned when nothing was captured.
            frm.sbtype = "1";
            frm.ShowDialog();
            frm.Dispose();
            if (frm.IsGet)
            {
                return WebTools.ConvertToJsonStr(frm.data);
            }
            else
            {
                return "";
            }
        }
        #endregion       


        /// <summary>
        /// 显示窗口进度
        /// </summary>
        private void _ShowFormStatus(string caption, string msg, Action method)
        {
            // ShowDialog blocks until the status window closes, which lets callers read the
            // results their Action stored in captured locals right after this returns.
            FormStatus frm = new FormStatus(caption, msg, method);
            frm.ShowDialog();
            frm.Dispose();
        }

        private string _GetTrueString(string str)
        {
            // Every backquote becomes a comma: "a`b" yields "a,b". A null string throws
            // NullReferenceException.
            return str.Replace('`', ',');
        }

        private byte[] _getBufferFromBase64(string str)
        {
            try
            {
                // Returns null instead of throwing when the string is not valid base64.
                return FileTools.ConvertFromBase64Str(str);
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
