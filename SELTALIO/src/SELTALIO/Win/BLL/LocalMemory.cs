using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorsaVo.BaseCom.Model;
using DorsaVo.BaseCom.Util;

namespace SELTALIO.Win.BLL
{
    /// <summary>
    /// The page's local store: entries by key, each kept as JSON in localmemory.dat beside the
    /// program, so they outlive a restart.
    /// </summary>
    public class LocalMemory
    {
        private static string FileName
        {
            get { return Path.Combine(Application.StartupPath, "localmemory.dat"); }
        }

        private static Dictionary<string, string> Read()
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, string>();
            }
            return (Dictionary<string, string>)FileTools.DeSerializ(FileName);
        }

        private static void Write(Dictionary<string, string> entries)
        {
            File.Delete(FileName);
            FileTools.Serializ(entries, FileName);
        }

        /// <summary>
        /// The keys that start with the given text, in order.
        /// </summary>
        public static List<string> GetFnKeyList(string fnkeystartwith)
        {
            return Read().Keys.Where(_k => _k.StartsWith(fnkeystartwith)).OrderBy(_k => _k).ToList();
        }

        /// <summary>
        /// The entry under the key, or null when there is none.
        /// </summary>
        public static BaseDataModel Get(string fnkey)
        {
            string jstr;
            if (!Read().TryGetValue(fnkey, out jstr))
            {
                return null;
            }
            return WebTools.ConvertFromJsonStr(jstr)[0];
        }

        public static void Save(string fnkey, BaseDataModel data)
        {
            Dictionary<string, string> entries = Read();
            entries[fnkey] = WebTools.ConvertToJsonStr(data);
            Write(entries);
        }

        public static void Delete(string fnkey)
        {
            Dictionary<string, string> entries = Read();
            if (entries.Remove(fnkey))
            {
                Write(entries);
            }
        }
    }
}
