/*
 * Reads the Redis password from Config.xml in the application base directory and writes error and
 * info lines to one log file per day in a Log folder there. Export_Log_Error and Export_Log_Info
 * only pick the level tag; Export_Log builds the line and appends it under a shared lock. Both
 * paths come from the base directory, so neither depends on the current working directory.
 */
using System;
using System.IO;
using System.Xml;

namespace ObleTia
{
    /// <summary>
    /// 读取程序目录下 Config.xml 的设置，
    /// 日志写入程序目录下 Log 文件夹，每天一个文件
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// Every Export_Log call takes this one lock, so threads in this process append whole lines
        /// one at a time.
        /// </summary>
        private static object _logLocker = new object();

        /// <summary>
        /// Redis密码：Config.xml 的 Redis_Password 节点
        /// </summary>
        public static string Redis_Password
        {
            get
            {
                // The file is loaded again on each read, so an edit to Config.xml takes effect on
                // the next access.
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml"));
                return doc.SelectSingleNode("/Config/Redis_Password").InnerText;
            }
        }

        /// <summary>
        /// 写错误日志
        /// </summary>
        /// <param name="message"></param>
        public static void Export_Log_Error(string message)
        {
            Export_Log("Error", message);
        }

        /// <summary>
        /// 写信息日志
        /// </summary>
        /// <param name="message"></param>
        public static void Export_Log_Info(string message)
        {
            Export_Log("Info", message);
        }

        /// <summary>
        /// 追加一行：时间 [级别] 内容
        /// </summary>
        /// <param name="level"></param>
        /// <param name="message"></param>
        private static void Export_Log(string level, string message)
        {
            DateTime now = DateTime.Now;
            string logDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (_logLocker)
            {
                Directory.CreateDirectory(logDir);
                // The file name holds only the date, so lines written on the same day go to the
                // same file and a new day starts a new one.
                File.AppendAllText(Path.Combine(logDir, now.ToString("yyyy-MM-dd") + ".log"),
                    now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + message + Environment.NewLine);
            }
        }
    }
}
