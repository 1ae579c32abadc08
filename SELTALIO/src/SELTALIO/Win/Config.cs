using DorsaVo.BaseCom.Model;

namespace SELTALIO.Win
{
    /// <summary>
    /// The program's settings, read from config.txt (key,description=value lines) through
    /// ConfigModel.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// The settings the program runs with, set by Load. MainWin keeps this instance, so Apply
        /// after a change reaches it.
        /// </summary>
        public static Config config;

        /// <summary>
        /// Every entry of the settings file, with its description.
        /// </summary>
        public ConfigModel Model = new ConfigModel();

        /// <summary>窗口标题</summary>
        public string title = "";
        /// <summary>主页地址，test.html 为程序目录下的文件</summary>
        public string weburl = "";
        /// <summary>1 正常，其他最大化</summary>
        public string windowstate = "";
        /// <summary>1 隐藏窗口边框</summary>
        public string ishidewinborder = "";
        /// <summary>身份证读卡器类型：2 termb 接口，其他 ActiveX 控件</summary>
        public string sfzdkq_type = "";
        /// <summary>照片摄像头类型：2 视频设备，其他 avicap 摄像头</summary>
        public string zpsxt_type = "";
        /// <summary>高拍仪类型</summary>
        public string gpy_type = "";

        public static void Load(string fn)
        {
            config = new Config();
            config.Model.Load(fn);
            config.Apply();
        }

        /// <summary>
        /// Takes the values of the settings file's entries into the fields.
        /// </summary>
        public void Apply()
        {
            title = Model["title"];
            weburl = Model["weburl"];
            windowstate = Model["windowstate"];
            ishidewinborder = Model["ishidewinborder"];
            sfzdkq_type = Model["sfzdkq_type"];
            zpsxt_type = Model["zpsxt_type"];
            gpy_type = Model["gpy_type"];
        }
    }
}
