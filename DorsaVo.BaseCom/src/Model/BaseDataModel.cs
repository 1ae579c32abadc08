/*
 * A row-like record holding named values as a list of ColumnValueInfo. Names are stored
 * lower-case, so lookups through the indexer, GetValueStr and RemoveColumn ignore case. Lists of
 * records convert to a DataTable, a record converts to a URL-encoded form string, and WebTools
 * builds and reads records as JSON.
 */
using DorsaVo.BaseCom.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DorsaVo.BaseCom.Model
{

	public class BaseDataModel
	{
        public string _TableName = "";
		public List<ColumnValueInfo> columnDataList = new List<ColumnValueInfo>();
		public BaseDataModel()
		{
		}
		public BaseDataModel(string _tn)
		{
			this._TableName = _tn;
		}
		public object this[string cName]
		{
			get
			{
				// A missing name reads as null here, but as an empty string in GetValueStr.
				ColumnValueInfo cv = this.columnDataList.Find((ColumnValueInfo _bdc) => _bdc.Name.Equals(cName.ToLower()));
				if (cv != null)
				{
					return cv.Value;
				}
				return null;
			}
			set
			{
				this.SetColumnValue(cName, value);
			}
		}
		public string GetValueStr(string cName)
		{
			ColumnValueInfo cv = this.columnDataList.Find((ColumnValueInfo _bdc) => _bdc.Name.Equals(cName.ToLower()));
			if (cv != null)
			{
				return cv.ValueStr;
			}
			return "";
		}
		public void SetColumnValue(string cName, object cValue)
		{
			cName = cName.ToLower();
			ColumnValueInfo cv = this.columnDataList.Find((ColumnValueInfo _bdc) => _bdc.Name.Equals(cName));
			// DBNull is stored as null, so database nulls and unset values look the same to
			// readers.
			if (cValue == DBNull.Value)
			{
				cValue = null;
			}
			// An existing name is overwritten in place, so names added through this method never
			// repeat and keep their first position.
			if (cv != null)
			{
				cv.Value = cValue;
			}
			else
			{
				this.columnDataList.Add(new ColumnValueInfo(cName, cValue));
			}
		}
		public void RemoveColumn(string cName)
		{
			cName = cName.ToLower();
			this.columnDataList.RemoveAll((ColumnValueInfo _cvi) => _cvi.Name == cName);
		}
		public BaseDataModel Clone()
		{
			// The copy gets a new list built from each entry's Clone, so adding or removing
			// columns on one record does not affect the other.
			return new BaseDataModel
			{
				_TableName = this._TableName,
				columnDataList = (from _cvi in this.columnDataList
								  select _cvi.Clone()).ToList<ColumnValueInfo>()
			};
		}
		public static DataTable ListToDataTable(List<BaseDataModel> datalist)
		{
			DataTable dt = new DataTable();
			if (datalist.Count == 0)
			{
				return dt;
			}
			// Column names and types come only from the first record; later records are read only
			// for those names.
			datalist[0].columnDataList.ForEach(delegate(ColumnValueInfo _cvi)
			{
                dt.Columns.Add(_cvi.Name, _cvi.ValueType);
			});
			datalist.ForEach(delegate(BaseDataModel _data)
			{
				DataRow r = dt.NewRow();
				int i = 0;
				int j = dt.Columns.Count;
				while (i < j)
				{
					string cname = dt.Columns[i].ColumnName;
					r[cname] = _data[cname];
					i++;
				}
				dt.Rows.Add(r);
			});
			return dt;
		}
        public string GetUrlPostStr()
        {
            // Produces name=value pairs joined by "&"; for example, sn "a b" gives "sn=a+b".
            // Values are URL-encoded but names are written as they are.
            List<string> vs = (from _cvi in this.columnDataList
                               select _cvi.Name + "=" + WebTools.URLEncodeUtf8(_cvi.ValueStr)).ToList<string>();
            return string.Join("&", vs);
        }
	}
}
