/*
 * Key/value settings file stored as gb2312 text, one "key,description=value" entry per line. When
 * IsUseJM is set, the text is DES-encrypted through PwdTools under a fixed key. Load reads and
 * parses the file into columnList through LoadByStr, and Save writes each entry's ToConfigString
 * back to the file name remembered in ConfigFn.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DorsaVo.BaseCom.Util;
using System.Collections.Generic;

namespace DorsaVo.BaseCom.Model
{
	public class ConfigModel
	{
		public bool IsUseJM;
		public string ConfigFn = "config.txt";
		public List<ColumnValueInfo> columnList = new List<ColumnValueInfo>();
		public ConfigModel()
		{
		}
		public ConfigModel(bool _isusejm)
		{
			this.IsUseJM = _isusejm;
		}
		public void Load(string fn)
		{
			this.ConfigFn = fn;
			string configstr = File.ReadAllText(this.ConfigFn, Encoding.GetEncoding("gb2312"));
			bool needsave = true;
			// When decryption fails the text is parsed as plain, and the Save at the end then
			// rewrites the file encrypted. Without IsUseJM no save happens.
			if (this.IsUseJM)
			{
				try
				{
					configstr = PwdTools.Decrypt(configstr, "CONFIG_KEY_PLACEHOLDER");
				}
				catch
				{
					needsave = false;
				}
			}
			this.LoadByStr(configstr);
			if (!needsave)
			{
				this.Save();
			}
		}
		public void LoadByStr(string configstr)
		{
			this.columnList = new List<ColumnValueInfo>();
			// Each match is one "key[,description]=value" line, and the optional leading group
			// absorbs a preceding line that has no "=". For example, "port,serial port=COM3" gives
			// key "port", description "serial port" and value "COM3". Trim removes a trailing "\r"
			// from value, while description is not trimmed.
			MatchCollection ms = Regex.Matches(configstr, "^([^=]*\\n)?(?<key>[^,=]*)(,(?<description>[^=]*))?=(?<value>.*?)$", RegexOptions.Multiline);
			for (int i = 0; i < ms.Count; i++)
			{
				string key = ms[i].Groups["key"].Value.Trim();
				string value = ms[i].Groups["value"].Value.Trim();
				string description = ms[i].Groups["description"].Value;
				this.AddColumn(new ColumnValueInfo(key, value, description));
			}
		}
		public void Save()
		{
			string configstr = "";
			for (int i = 0; i < this.columnList.Count; i++)
			{
				configstr = configstr + this.columnList[i].ToConfigString() + "\r\n";
			}
			if (this.IsUseJM)
			{
				configstr = PwdTools.Encrypt(configstr, "CONFIG_KEY_PLACEHOLDER");
			}
			File.WriteAllText(this.ConfigFn, configstr, Encoding.GetEncoding("gb2312"));
		}
		/// <summary>
		/// Keys are matched case-sensitively, unlike BaseDataModel. A missing key reads as "", and
		/// setting one appends it.
		/// </summary>
		public string this[string key]
		{
			get
			{
				ColumnValueInfo c = this.columnList.Find((ColumnValueInfo _cc) => _cc.Name.Equals(key));
				if (c != null)
				{
					return c.ValueStr;
				}
				return "";
			}
			set
			{
				ColumnValueInfo c = this.columnList.Find((ColumnValueInfo _cc) => _cc.Name.Equals(key));
				if (c != null)
				{
					c.Value = value;
				}
				else
				{
					this.columnList.Add(new ColumnValueInfo(key, value));
				}
			}
		}
		public void AddColumn(ColumnValueInfo cc)
		{
			// Duplicate keys in the text collapse into one entry that holds the later line's value
			// and description.
			ColumnValueInfo column = this.columnList.Find((ColumnValueInfo _cc) => _cc.Name.Equals(cc.Name));
			if (column != null)
			{
				column.Description = cc.Description;
				column.Value = cc.Value;
			}
			else
			{
				this.columnList.Add(cc);
			}
		}
	}
}
