/*
 * Holds a flat set of name/value columns that round-trips through a two-level XML shape: root, one
 * tag element, and one child per column. Load takes the first child of root as the tag and
 * URL-decodes each grandchild's text as UTF-8. ToString writes the same shape back with values
 * URL-encoded, so its output can be fed to Load again. Lookups by name are linear searches over
 * ColumnValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using DorsaVo.BaseCom.Util;

namespace DorsaVo.BaseCom.Model
{
    /// <summary>
    /// xml文件内容        TAG->(true列，Trim去掉空格)
    /// </summary>
    public class XmlInInfo
    {
        /// <summary>
        /// 标记
        /// </summary>
        public string TagName = "QueryCondition";
        /// <summary>
        /// 列
        /// </summary>
        public List<ColumnValueInfo> ColumnValues = new List<ColumnValueInfo>();

        /// <summary>
        /// 构建内容
        /// </summary>
        public XmlInInfo() { }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="xmlDoc">文件内容</param>
        public XmlInInfo(string xmlDoc)
        {
            Load(xmlDoc);
        }

        /// <summary>
        /// 获取列
        /// </summary>
        /// <param name="name">列</param>
        /// <returns></returns>
        public string GetValue(string name)
        {
            // Equals is case-sensitive and Load lowercases names, so asking for "Name" misses a
            // loaded "name" and returns "", the same as an absent column.
            ColumnValueInfo _cv = ColumnValues.Find(_cvi => _cvi.Name.Equals(name));
            if (_cv == null)
                return "";
            else
                return _cv.ValueStr;
        }

        /// <summary>
        /// 加载内容
        /// </summary>
        /// <param name="xmlDoc">文件内容</param>
        public void Load(string xmlDoc)
        {
            var doc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // while parsing.
            doc.XmlResolver = null;
            doc.LoadXml(xmlDoc);
            // If the document has no root element, rn becomes null and the next line throws.
            XmlNode rn = doc.SelectSingleNode("root");
            rn = rn.ChildNodes[0];
            TagName = rn.Name;
            // Load appends to ColumnValues, so loading twice duplicates columns, and GetValue then
            // returns the first match.
            for (int i = 0, j = rn.ChildNodes.Count; i < j; i++)
            {
                XmlNode n = rn.ChildNodes[i];
                //转换utf8
                ColumnValues.Add(new ColumnValueInfo(n.Name.ToLower(), WebTools.URLDecodeUtf8(n.InnerText)));
            }
        }

        /// <summary>
        /// 添加或者修改值
        /// </summary>
        /// <param name="name">列名</param>
        /// <param name="value">值</param>
        public void AddColumn(string name, string value)
        {
            // AddColumn does not lowercase, so "Name" and "name" become separate entries, yet
            // ToString writes both under the lowercase name.
            ColumnValueInfo cv = ColumnValues.Find(_cvi => _cvi.Name == name);
            if (cv != null)
            {
                cv.Value = value;
                return;
            }
            cv = new ColumnValueInfo(name, value);
            ColumnValues.Add(cv);
        }

        /// <summary>
        /// 转换文本
        /// /// </summary>
        /// <returns></returns>
        public override string ToString()
        {            
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<?xml version=\"1.0\" encoding=\"GBK\"?>");
            sb.AppendLine("<root>");
            sb.AppendLine("\t<" + TagName + ">");
            ColumnValues.ForEach(_cvi =>
            {
                sb.AppendLine(string.Format("\t\t<{0}>{1}</{0}>", _cvi.Name.ToLower(), WebTools.URLEncodeUtf8(_cvi.ValueStr)));
            });
            sb.AppendLine("\t</" + TagName + ">");
            sb.Append("</root>");

            return sb.ToString();
        }

        /// <summary>
        /// 返回克隆对象
        /// </summary>
        /// <returns></returns>
        public XmlInInfo Clone()
        {
            // The copy gets a new list built from each column's Clone, so adding or removing
            // columns on it leaves this list unchanged.
            return new XmlInInfo()
                   {
                       TagName = this.TagName,
                       ColumnValues = this.ColumnValues.Select(_cvi => _cvi.Clone()).ToList()
                   };
        }
    }
}
