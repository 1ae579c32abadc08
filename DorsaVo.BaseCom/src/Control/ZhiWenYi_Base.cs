/*
 * A WinForms user control that captures a fingerprint template and image from an external device
 * and packs them into a BaseDataModel. The device itself is reached only through delegates the
 * host assigns. OpenSB and CloseSB call their delegates directly, so those must be set before use.
 * Device code pushes results in by setting ZwBuffer and ZwPhotoImg. The ZwBuffer setter either
 * compares each scan with an original template (verify mode, set by SetCheckModel) or runs the
 * registration flow chosen by SetRegisterMode. Setters marshal label and picture updates onto the
 * UI thread once the handle exists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DorsaVo.BaseCom.Util;
using DorsaVo.BaseCom.Model;

namespace DorsaVo.BaseCom.Control
{
    public partial class ZhiWenYi_Base : UserControl
    {
        /// <summary>
        /// Called by OpenSB after the device is closed; its return value becomes IsExitsZWY.
        /// </summary>
        public OpenSbDelegate OpenSBHandle;

        /// <summary>
        /// Invoked by CloseSB, which also runs when the handle is destroyed, where its exceptions
        /// are swallowed.
        /// </summary>
        public Action ColseSBHandle;

        /// <summary>
        /// Used only in verify mode, after both templates are known to be non-null; unlike the two
        /// delegates below it has no fallback when unassigned.
        /// </summary>
        public CheckZWDelegate CheckZWHandle;

        /// <summary>
        /// Compares the first registration scan with a later one and may replace the first template
        /// through ref; when unassigned, every comparison passes.
        /// </summary>
        public CheckVerZWDelegate CheckVerZWHandle;
        /// <summary>
        /// Runs on the third scan of three-scan registration and may replace the template through
        /// ref; when unassigned, it counts as success.
        /// </summary>
        public GetZWDelegate GetZWHandle;

        private string _SBNum = "";
        /// <summary>
        /// 指纹设备编码
        /// </summary>
        public string SBNum
        {
            get
            {
                return this._SBNum;
            }
            set
            {
                this._SBNum = value;
                // Codes "01" to "04" map to fixed device names; any other code, for example "07",
                // is used as the name itself and shown as the group box caption.
                this._SBName = this._SBNum == "01" ? "中控指纹仪" : this._SBNum == "02" ? "安卓指纹仪" : this._SBNum == "03" ? "DC500UA指纹仪" : this._SBNum == "04" ? "浪潮静脉指纹仪" : this._SBNum;
                this.gbZWY.Text = this._SBName;
            }
        }


        private string _SBName = "";
        /// <summary>
        /// 指纹设备名称
        /// </summary>
        public string SBName
        {
            get
            {
                return this._SBName;
            }
        }

        /// <summary>
        /// 0 selects three-scan registration and 1 single-scan; any other value makes the ZwBuffer
        /// setter ignore scans outside verify mode.
        /// </summary>
        private int registerMode;

        public void SetRegisterMode(int _registerMode)
        {
            registerMode = _registerMode;
        }

        public ZhiWenYi_Base()
        {
            InitializeComponent();
            // Must follow InitializeComponent because the reset setters write to labels and the
            // picture box; with no handle yet they run directly.
            ResetValue();
        }

        /// <summary>
        /// 是否为验证模式
        /// </summary>
        public bool IsCheckZW;

        byte[] OZWBuffer;

        /// <summary>
        /// When ozw is null, every verify scan reports a missing original template in red.
        /// </summary>
        public void SetCheckModel(bool _ischeck,byte[] ozw)
        {
            this.IsCheckZW = _ischeck;
            this.OZWBuffer = ozw;
        }

        public bool IsExitsZWY
        {
            get
            {
                return _IsExitsZWY;
            }
            set
            {
                _IsExitsZWY = value;
                Action action = () =>
                {
                    this.labStatus.Visible = !_IsExitsZWY;
                    this.labStatus.Text = this._IsExitsZWY ? "" : "无设备";
                    this.labStatus.ForeColor = this._IsExitsZWY ? Color.Black : Color.Red;
                };
                // Invoke runs the update synchronously on the UI thread, so device callbacks may
                // set this from another thread.
                if (this.IsHandleCreated)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
        }


        private bool _IsExitsZWY;

        /// <summary>
        /// Counts scans in the current three-scan registration; it returns to 0 on a mismatch or in
        /// ResetValue.
        /// </summary>
        int zwprinttimes;

        byte[] tempzwbuffer1;
        byte[] tempzwbuffer2;

        /// <summary>
        /// 指纹模板
        /// </summary>
        byte[] _ZwBuffer;

        public byte[] ZwBuffer
        {
            get
            {
                return _ZwBuffer;
            }
            set
            {
                Action action = () =>
                {
                    //如果传入的值为空，设置手印值为空
                    if (value == null)
                    {
                        this._ZwBuffer = null;
                        labGetStatus.Text = "未获取";
                        labGetStatus.ForeColor = Color.Black;
                        return;
                    }

                    //如果是验证方式
                    if (IsCheckZW)
                    {
                        // Each verify scan replaces the stored template and recomputes the
                        // comparison.
                        this._ZwBuffer = value;
                        bool checkresult = CheckZW(OZWBuffer, this._ZwBuffer);
                        labGetStatus.Text = OZWBuffer == null ? "无原指纹" : checkresult ? "比对成功" : "比对失败";
                        labGetStatus.ForeColor = checkresult ? Color.Green : Color.Red;
                        return;
                    }
                    //如果指纹已经获取了
                    else if (_ZwBuffer != null)
                    {
                        // In registration, once a template is captured, further scans are ignored
                        // until ResetValue clears it.
                        return;
                    }
                    //三次比对注册
                    else if (registerMode == 0)
                    {
                        // Trace: scan 1 stores tempzwbuffer1 and asks for another scan; scan 2 is
                        // compared with it; scan 3 is compared again, then passed to GetZW and
                        // stored on success. Any failure resets the count to 0, so the next scan
                        // starts over as the first.
                        zwprinttimes++;
                        if (zwprinttimes == 1)
                        {
                            tempzwbuffer1 = value;
                        }
                        else
                        {
                            tempzwbuffer2 = value;
                        }
                        bool bol = true;
                        if (zwprinttimes > 1)
                        {
                            bol = this.CheckVerZW(ref tempzwbuffer1, tempzwbuffer2);
                        }
                        if (zwprinttimes == 3 && bol)
                        {
                            bol = this.GetZW(ref tempzwbuffer1);
                        }

                        if (!bol)
                        {
                            this.labGetStatus.Text = "比对失败";
                            this.labGetStatus.ForeColor = Color.Red;
                            zwprinttimes = 0;
                        }
                        else
                        {
                            if (zwprinttimes == 3)
                            {
                                _ZwBuffer = tempzwbuffer1;
                                labGetStatus.Text = "已获取";
                                labGetStatus.ForeColor = Color.Blue;
                            }
                            else
                            {
                                this.labGetStatus.Text = "再次输入" + zwprinttimes.ToString();
                                this.labGetStatus.ForeColor = Color.Black;
                            }
                        }
                    }
                    //一次注册
                    else if (registerMode == 1)
                    {
                        // A one-byte value is taken as a request to scan again, not as a template.
                        if (value.Length == 1)
                        {
                            labGetStatus.Text = "请再次输入";
                            labGetStatus.ForeColor = Color.Black;
                        }
                        else
                        {
                            _ZwBuffer = value;
                            labGetStatus.Text = "已获取";
                            labGetStatus.ForeColor = Color.Blue;
                        }
                    }
                };
                if (this.IsHandleCreated)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Not marshalled like the setters, so call it on the UI thread.
        /// </summary>
        public void SetStatusStr(string msg, Color c)
        {
            this.labGetStatus.Text = msg;
            this.labGetStatus.ForeColor = c;
        }

        /// <summary>
        /// 指纹图像
        /// </summary>
        Image _ZwPhotoImg;

        byte[] ZwPhotoBuffer;
        public Image ZwPhotoImg
        {
            get
            {
                return this._ZwPhotoImg;
            }
            set
            {
                this._ZwPhotoImg = value;
                Action action = () =>
                  {
                      // The previously shown image is disposed here, so an image assigned earlier
                      // must not be used after it is replaced.
                      if (this.picZEImg.Image != null)
                      {
                          this.picZEImg.Image.Dispose();
                      }
                      this.picZEImg.Image = this._ZwPhotoImg;
                      if (this._ZwPhotoImg == null)
                      {
                          this.ZwPhotoBuffer = null;
                      }
                      else
                      {
                          // Byte form of the image, saved under "photo" by GetValues.
                          this.ZwPhotoBuffer = FileTools.ConvertImageToBuffer(this._ZwPhotoImg);
                      }
                  };
                if (this.IsHandleCreated)
                {
                    this.Invoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        /// <summary>
        /// Returns null until a template exists; otherwise the model holds sbnum, zw and photo,
        /// where photo may be null.
        /// </summary>
        public BaseDataModel GetValues()
        {
            if (this.ZwBuffer == null)
            {
                return null;
            }
            BaseDataModel datamodel = new BaseDataModel();
            datamodel.SetColumnValue("sbnum", this.SBNum);
            datamodel.SetColumnValue("zw", this.ZwBuffer);
            datamodel.SetColumnValue("photo", this.ZwPhotoBuffer);
            return datamodel;
        }

        public void OpenSB()
        {
            // Closing first lets reconnect and cancel call OpenSB while the device is already
            // open.
            this.CloseSB();
            this.IsExitsZWY = this.OpenSBHandle();
        }

        public void CloseSB()
        {
            this.ColseSBHandle();
        }

        public void ResetValue()
        {
            this.zwprinttimes = 0;
            this.ZwBuffer = null;
            this.ZwPhotoImg = null;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Errors from the close delegate are swallowed so base handle cleanup still runs.
            try
            {
                this.CloseSB();
            }
            catch
            {
            }
            base.OnHandleDestroyed(e);
        }

        private void btnReConnect_Click(object sender, EventArgs e)
        {
            this.OpenSB();
            return;
        }
        private void btnCloseSB_Click(object sender, EventArgs e)
        {
            this.CloseSB();
            // Also shows the red no-device status.
            this.IsExitsZWY = false;
        }
        private void btnCancleValue_Click(object sender, EventArgs e)
        {
            // Clears the count, template and image, then reopens the device for a fresh capture.
            this.ResetValue();
            this.OpenSB();
            return;
        }
        /// <summary>
        /// Either template missing yields false without calling CheckZWHandle.
        /// </summary>
        private bool CheckZW(byte[] ozw, byte[] nzw)
        {
            if (ozw == null)
            {
                return false;
            }
            if (nzw == null)
            {
                return false;
            }
            return this.CheckZWHandle(ozw, nzw);
        }

        private bool CheckVerZW(ref byte[] ozw, byte[] nzw)
        {
            if (ozw == null)
            {
                return false;
            }
            if (nzw == null)
            {
                return false;
            }
            if (this.CheckVerZWHandle == null)
            {
                return true;
            }
            return this.CheckVerZWHandle(ref ozw, nzw);
        }

        private bool GetZW(ref byte[] ozw)
        {
            if (ozw == null)
            {
                return false;
            }
            // Short-circuits, so an unassigned handler is success and never called.
            return this.GetZWHandle == null || this.GetZWHandle(ref ozw);
        }

    }
}
