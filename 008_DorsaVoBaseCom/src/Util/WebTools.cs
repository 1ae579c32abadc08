using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace DorsaVo.BaseCom.Util
{
	public class WebTools
	{
		public static string URLEncodeUtf8(string str)
		{
			return HttpUtility.UrlEncode(str, Encoding.UTF8);
		}
		public static string URLDecodeUtf8(string str)
		{
			return HttpUtility.UrlDecode(str, Encoding.UTF8);
		}
		public static string ConvertToJsonStr(List<DorsaVo.BaseCom.Model.BaseDataModel> datalist)
		{
			string jsonstr = "[";
			for (int i = 0; i < datalist.Count; i++)
			{
				DorsaVo.BaseCom.Model.BaseDataModel data = datalist[i];
				if (i > 0)
				{
					jsonstr += ",";
				}
				jsonstr += WebTools._ConvertToJsonStrData(data);
			}
			jsonstr += "]";
			return jsonstr;
		}
		private static string _ConvertToJsonStrData(DorsaVo.BaseCom.Model.BaseDataModel data)
		{
			string jsonstr = "{";
			for (int i = 0; i < data.columnDataList.Count; i++)
			{
				if (i > 0)
				{
					jsonstr += ",";
				}
				DorsaVo.BaseCom.Model.ColumnValueInfo cv = data.columnDataList[i];
				object cvalue = cv.Value;
                if (cvalue != null && cv.ValueType.Equals(typeof(List<DorsaVo.BaseCom.Model.BaseDataModel>)))
				{
					jsonstr = jsonstr + "\"" + cv.Name + "\":" + WebTools.ConvertToJsonStr((List<DorsaVo.BaseCom.Model.BaseDataModel>)cvalue);
                }
                else if (cvalue != null && cv.ValueType.Equals(typeof(DorsaVo.BaseCom.Model.BaseDataModel)))
                {
                    jsonstr = jsonstr + "\"" + cv.Name + "\":" + WebTools._ConvertToJsonStrData((DorsaVo.BaseCom.Model.BaseDataModel)cvalue);
                }
                else
				{
					jsonstr = jsonstr + "\"" + cv.Name + "\":\"" + WebTools.URLEncodeUtf8(cv.ValueStr) + "\"";
				}
			}
			jsonstr += "}";
			return jsonstr;
		}
		public static string ConvertToJsonStr(DorsaVo.BaseCom.Model.BaseDataModel data)
		{
            return WebTools.ConvertToJsonStr(new List<DorsaVo.BaseCom.Model.BaseDataModel>
			{
				data
			});
		}
        public static List<DorsaVo.BaseCom.Model.BaseDataModel> ConvertFromJsonStr(string jsonstr)
        {
            List<DorsaVo.BaseCom.Model.BaseDataModel> datalist = new List<DorsaVo.BaseCom.Model.BaseDataModel>();
            if (jsonstr == "")
            {
                return datalist;
            }
            jsonstr = jsonstr.Trim();
            if (!jsonstr.StartsWith("["))
            {
                jsonstr = "[" + jsonstr + "]";
            }
            JavaScriptSerializer json = new JavaScriptSerializer();
            try
            {
                object[] olist = (object[])json.DeserializeObject(jsonstr);
                foreach (Dictionary<string, object> datahash in olist)
                {
                    DorsaVo.BaseCom.Model.BaseDataModel data = WebTools._ConvertFromJsonStrData(datahash);
                    datalist.Add(data);
                }
            }
            catch
            {
            }
            return datalist;
        }
		private static DorsaVo.BaseCom.Model.BaseDataModel _ConvertFromJsonStrData(Dictionary<string, object> cvs)
		{
            DorsaVo.BaseCom.Model.BaseDataModel data = new DorsaVo.BaseCom.Model.BaseDataModel();
            List<string> cnames = cvs.Keys.ToList<string>();
			for (int i = 0; i < cnames.Count; i++)
			{
				string cname = cnames[i];
				object cvalue = cvs[cname];
				if (cvalue == null)
				{
					data.SetColumnValue(cname, cvalue);
				}
				else
				{
					if (cvalue.GetType().Equals(typeof(object[])))
					{
						List<DorsaVo.BaseCom.Model.BaseDataModel> cvalue2 = new List<DorsaVo.BaseCom.Model.BaseDataModel>();
						object[] objs = (object[])cvalue;
						for (int j = 0; j < objs.Length; j++)
						{
							cvalue2.Add(WebTools._ConvertFromJsonStrData((Dictionary<string, object>)objs[j]));
						}
						data.SetColumnValue(cname, cvalue2);
					}
					else
					{
						if (cvalue.GetType().Equals(typeof(Dictionary<string, object>)))
						{
							data.SetColumnValue(cname, WebTools._ConvertFromJsonStrData((Dictionary<string, object>)cvalue));
						}
						else
						{
							data.SetColumnValue(cname, WebTools.URLDecodeUtf8(cvalue.ToString()));
						}
					}
				}
			}
			return data;
		}
		public static List<DorsaVo.BaseCom.Model.BaseDataModel> GetWebData_Utf8_Post_Json(string url, string poststr)
		{
			WebClient webclient = new WebClient();
			webclient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] postData = Encoding.UTF8.GetBytes(poststr);
			byte[] responseData = webclient.UploadData(url, "POST", postData);
			string jsonstr = Encoding.UTF8.GetString(responseData);
			return WebTools.ConvertFromJsonStr(jsonstr);
		}
    }
}
