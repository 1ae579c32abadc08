/*
 * Converts BaseDataModel records to and from JSON in which every scalar is a URL-encoded UTF-8
 * string, and posts form data that expects such JSON back. Serialization is built by hand and
 * recurses into values whose ValueType is BaseDataModel or List<BaseDataModel>. Parsing uses
 * JavaScriptSerializer, maps objects and arrays back to those two types and URL-decodes every
 * other value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using DorsaVo.BaseCom.Model;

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
		public static string ConvertToJsonStr(List<BaseDataModel> datalist)
		{
			// Records are joined with commas inside brackets, so an empty list gives "[]".
			string jsonstr = "[";
			for (int i = 0; i < datalist.Count; i++)
			{
				BaseDataModel data = datalist[i];
				if (i > 0)
				{
					jsonstr += ",";
				}
				jsonstr += WebTools._ConvertToJsonStrData(data);
			}
			jsonstr += "]";
			return jsonstr;
		}
		private static string _ConvertToJsonStrData(BaseDataModel data)
		{
			string jsonstr = "{";
			for (int i = 0; i < data.columnDataList.Count; i++)
			{
				if (i > 0)
				{
					jsonstr += ",";
				}
				ColumnValueInfo cv = data.columnDataList[i];
				object cvalue = cv.Value;
                // Nesting is chosen by the column's ValueType, and a null nested value falls
                // through to the string branch.
                if (cvalue != null && cv.ValueType.Equals(typeof(List<BaseDataModel>)))
				{
					jsonstr = jsonstr + "\"" + cv.Name + "\":" + WebTools.ConvertToJsonStr((List<BaseDataModel>)cvalue);
                }
                else if (cvalue != null && cv.ValueType.Equals(typeof(BaseDataModel)))
                {
                    jsonstr = jsonstr + "\"" + cv.Name + "\":" + WebTools._ConvertToJsonStrData((BaseDataModel)cvalue);
                }
                else
				{
					// URL-encoding keeps quotes and backslashes out of the JSON text; for example,
					// a"b is written as a%22b. Names are written raw.
					jsonstr = jsonstr + "\"" + cv.Name + "\":\"" + WebTools.URLEncodeUtf8(cv.ValueStr) + "\"";
				}
			}
			jsonstr += "}";
			return jsonstr;
		}
		public static string ConvertToJsonStr(BaseDataModel data)
		{
            return WebTools.ConvertToJsonStr(new List<BaseDataModel>
			{
				data
			});
		}
        public static List<BaseDataModel> ConvertFromJsonStr(string jsonstr)
        {
            List<BaseDataModel> datalist = new List<BaseDataModel>();
            // Only an exact empty string returns early. Other input is trimmed, and a single
            // object is wrapped in brackets so it parses as a list.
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
                // Any parse or cast failure is swallowed and returns the records built so far; for
                // example, text that is not JSON gives an empty list.
                object[] olist = (object[])json.DeserializeObject(jsonstr);
                foreach (Dictionary<string, object> datahash in olist)
                {
                    BaseDataModel data = WebTools._ConvertFromJsonStrData(datahash);
                    datalist.Add(data);
                }
            }
            catch
            {
            }
            return datalist;
        }
		private static BaseDataModel _ConvertFromJsonStrData(Dictionary<string, object> cvs)
		{
            BaseDataModel data = new BaseDataModel();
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
					// JavaScriptSerializer yields object[] for arrays and Dictionary<string,
					// object> for objects. Each array element is cast to a dictionary, so an array
					// of scalars throws and is caught in ConvertFromJsonStr.
					if (cvalue.GetType().Equals(typeof(object[])))
					{
						List<BaseDataModel> cvalue2 = new List<BaseDataModel>();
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
							// Numbers and booleans are turned into text before decoding, so every
							// scalar is stored as a string; for example, 5 becomes "5".
							data.SetColumnValue(cname, WebTools.URLDecodeUtf8(cvalue.ToString()));
						}
					}
				}
			}
			return data;
		}
		public static List<BaseDataModel> GetWebData_Utf8_Post_Json(string url, string poststr)
		{
			WebClient webclient = new WebClient();
			// poststr is sent as UTF-8 bytes without further encoding, and a string from
			// GetUrlPostStr is already in this form. Network errors from UploadData propagate, and
			// only parsing errors are swallowed.
			webclient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
			byte[] postData = Encoding.UTF8.GetBytes(poststr);
			byte[] responseData = webclient.UploadData(url, "POST", postData);
			string jsonstr = Encoding.UTF8.GetString(responseData);
			return WebTools.ConvertFromJsonStr(jsonstr);
		}
    }
}
