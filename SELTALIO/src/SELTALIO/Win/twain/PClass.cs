/*
 * Holds one page image together with an id used to find its local file. Passing an id to the
 * constructor tries to load the image from that file; without an id, a fresh id is generated. The
 * name falls back to a number built from sortnum. SaveFile writes the image under the same id,
 * downscaling it first if it is large.
 */
using System;
using System.Drawing;
using DorsaVo.BaseCom.Model;
using SELTALIO.Win.BLL;
using DorsaVo.BaseCom.Util;

namespace SELTALIO.Win.twain
{
    public class PClass : MyControls.PicEditBaseInterface
    {
        public int sortnum = 1;
        private string _name = "";
        public Image img;
        public string local_id = "";
        public string tagname = "";
        public BaseDataModel Parent;
        public bool islock = false;
        public PClass()
        {
            InitClass("");
        }
        public PClass(string _local_id)
        {
            InitClass(_local_id);
        }
        private void InitClass(string _local_id)
        {
            // Trimming means an id made only of spaces counts as empty and gets a new GUID.
            _local_id = _local_id.Trim();
            if (_local_id != "")
            {
                // A missing or unreadable file is swallowed here, leaving img null so isexist
                // reports false.
                try
                {
                    img = FileTools.ImageFromFile(UploadUtil.GetLocalFileName(_local_id));
                }
                catch
                {

                }

            }
            if (_local_id == "")
            {
                // The "N" format gives 32 hex digits with no dashes.
                _local_id = System.Guid.NewGuid().ToString("N");
            }
            this.local_id = _local_id;

        }

        public bool isexist
        {
            get
            {
                return img != null;
            }
        }

        #region PicEditBaseInterface 成员

        public Image GetImg()
        {
            if (img != null)
            {
                return img;
            }
            return null;
        }

        public void SetImg(Image _img)
        {
            img = _img;
        }

        public void RemoveImg()
        {
            // Disposes the image, so any reference a caller got earlier from GetImg becomes
            // unusable.
            if (img != null)
            {
                img.Dispose();
                img = null;
            }
        }

        #endregion

        public string name
        {
            get
            {
                if (this._name != "")
                {
                    return this._name;
                }
                else
                {
                    // Zero-pads to two digits, e.g. sortnum 3 gives "页 03".
                    return "页 " + sortnum.ToString("00");
                }
            }
            set
            {
                _name = value;
            }
        }

        public void SaveFile()
        {
            if (!this.isexist)
            {
                return;
            }
            double hs = this.img.Width / 1000.0;
            double vs = this.img.Height / 1000.0;
            // Takes the smaller ratio, so resizing only happens when both sides exceed 1000
            // pixels, and it brings the shorter side to 1000, e.g. 3000x2000 gives bs 2 and a
            // 1500x1000 copy.
            double bs = hs < vs ? hs : vs;
            if (bs > 1)
            {
                int w = (int)(this.img.Width / bs);
                int h = (int)(this.img.Height / bs);
                System.Drawing.Bitmap mp = new System.Drawing.Bitmap(this.img, w, h);
                SELTALIO.Win.BLL.UploadUtil.SaveLocalFileImg(this.local_id, mp);
                // Only the scaled copy is disposed, and the in-memory img keeps its full size.
                mp.Dispose();
            }
            else
            {
                SELTALIO.Win.BLL.UploadUtil.SaveLocalFileImg(this.local_id, this.img);
            }
        }

    }
}
