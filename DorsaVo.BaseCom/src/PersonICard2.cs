/*
 * Reads an identity card through a reader control created for the call, and copies its fields into
 * a new BaseDataModel. Any ReadCard result other than "0" disposes the control and is thrown as an
 * exception carrying that text.
 */
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;

namespace DorsaVo.BaseCom
{
    public class PersonICard2
    {
        /// <summary>
        /// 获取人员基本信息，安图读卡器
        /// </summary>
        /// <returns>人员基本信息</returns>
        public static BaseDataModel GetPersonInfo()
        {
            AxIDCARDREADERLib.AxIDCardReader id = new AxIDCARDREADERLib.AxIDCardReader();
            id.CreateControl();

            string _re = id.ReadCard();
            if (_re != "0")
            {
                id.Dispose();
                throw new System.Exception(_re);
            }

            var re = new BaseDataModel();
            re.SetColumnValue("name", id.CtlName);
            re.SetColumnValue("address", id.Address);
            re.SetColumnValue("idcode", id.CardNo);
            string bir = id.Born.ToString().Trim();

            // For example, 1990年1月2日 becomes 1990-1-2. The value is stored under an empty column
            // name as well as under "birthday".
            bir = bir.Replace("年", "-").Replace("月", "-").Replace("日", "");
            re.SetColumnValue("", bir);
            re.SetColumnValue("birthday", bir);            
            re.SetColumnValue("nation", id.Nation);
            re.SetColumnValue("sex", id.Sex);
            // If the photo cannot be decoded, the error is ignored and no photo column is set.
            try
            {
                re.SetColumnValue("photo", FileTools.ConvertBufferToImage(FileTools.ConvertFromBase64Str(id.Picture)));
            }
            catch
            {
            }

            id.Dispose();
            return re;
        }
    }
}
