/*
 * Shared helper, reached through the static Instance, for three jobs: building paths under the
 * application base directory, keeping a key-value store as child elements of ServiceConfig.xml in
 * the Config folder, and writing a per-day operation log in the OpearLogs folder. WritLogs appends
 * on background tasks that are serialized by a lock on Instance. ReadLogs opens the same day's
 * file with sharing, so it can run while a write is in progress. Failures while writing the
 * operation log go to LogHelper and never reach the caller.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Threading.Tasks;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// 公用帮助类
    /// </summary>
    public class CommonHelper
    {
        /// <summary>
        /// Instance
        /// </summary>
        public static CommonHelper Instance { get; set; }
        static CommonHelper()
        {
            Instance = new CommonHelper();
        }

        /// <summary>
        /// 获取当前运行目录
        /// </summary>
        /// <returns></returns>
        public string GetCurrentDirectory()
        {
            return AppDomain.CurrentDomain.BaseDirectory; //获取基目录     
        }

        /// <summary>
        /// 获取当前配置目录
        /// </summary>
        /// <returns></returns>
        public string GetCurrentConfigDirectory()
        {
            // The folder name is appended directly, so this relies on BaseDirectory ending with a
            // separator; the result also ends with one, so callers append bare file names.
            return string.Format("{0}Config{1}", GetCurrentDirectory(), Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// 设置服务配置文件
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public bool SetServiceConfig(string key, string value)
        {
            string filePath = Instance.GetCurrentConfigDirectory() + "ServiceConfig.xml";
            XDocument xDoc;
            if (!File.Exists(filePath))
            {
                // A missing file starts an empty document; the Config folder must already exist,
                // or Save below throws.
                xDoc = new XDocument();
            }
            else
            {
                xDoc = XDocument.Load(filePath);
            }

            if (xDoc == null)
            {
                return false;
            }

            var xRoot = xDoc.Root;
            if (xRoot == null)
            {
                // A document without a root gets a ServiceConfig root; an existing file keeps
                // whatever root it has, and the key is stored under that root.
                xRoot = new XElement("ServiceConfig");
                xDoc.Add(xRoot);
            }

            // The key is used as an element name, so it must be a valid XML name; only the first
            // matching child is updated.
            var xElement = xRoot.Element(key);
            if (xElement == null)
            {
                xElement = new XElement(key);
                xElement.Value = value;
                xRoot.Add(xElement);
            }
            else
            {
                xElement.Value = value;
            }
            
            xDoc.Save(filePath);
            return true;
        }

        /// <summary>
        /// 获取服务配置文件
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetServiceConfig(string key)
        {
            string filePath = Instance.GetCurrentConfigDirectory() + "ServiceConfig.xml";
            // Every miss (no file, no root, no element) returns an empty string, so callers cannot
            // tell a miss from a stored empty value.
            if (!File.Exists(filePath)) return "";

            var xDoc = XDocument.Load(filePath);
            if (xDoc == null) return "";

            var xRoot = xDoc.Root;
            if (xRoot == null) return "";

            var xElement = xRoot.Element(key);
            if (xElement == null)
            {
                return "";
            }

            return xElement.Value;
        }

        /// <summary>
        /// 记录操作日志
        /// </summary>
        public void WritLogs(string line)
        {
            // Runs on a pool task and returns at once, so calls carry no ordering guarantee and
            // the caller never sees failures.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //排除掉管理员操作
                    if (line.Contains("Administrator"))
                        return;
                    string dirString = string.Format("{0}OpearLogs{1}", GetCurrentDirectory(), Path.DirectorySeparatorChar);
                    // The date is read when the task runs, not when WritLogs was called, and month
                    // and day are not zero-padded, so month 3, day 5 gives a name ending in
                    // -3-5.txt.
                    string filePath = string.Format("{0}{1}.txt", dirString, $"{DateTime.Now.Year}-{DateTime.Now.Month}-{DateTime.Now.Day}");
                    //同时记录的多条依次写入
                    lock (Instance)
                    {
                        // Creating the directory and file and appending the line all happen under
                        // the lock on Instance, so concurrent tasks write whole lines one after
                        // another.
                        if (!Directory.Exists(dirString))
                        {
                            Directory.CreateDirectory(dirString);
                        }
                        if (!File.Exists(filePath))
                        {
                            File.Create(filePath).Close();
                        }
                        using (StreamWriter sw = new StreamWriter(filePath, true))//true表示当文件存在时，追加而不覆盖。
                        {
                            sw.WriteLine($"{DateTime.Now}-{line}");
                            sw.Close();
                            sw.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(LogLevelEnum.Info, ex.Message, ex);
                }
            });
        }

        /// <summary>
        /// Returns today's operation log as text with lines joined by CRLF; it creates the
        /// OpearLogs folder as a side effect and returns an empty string when no file exists for
        /// today.
        /// </summary>
        public string ReadLogs()
        {
            string logs = "";
            string dirString = string.Format("{0}OpearLogs{1}", GetCurrentDirectory(), Path.DirectorySeparatorChar);
            string filePath = string.Format("{0}{1}.txt", dirString, $"{DateTime.Now.Year}-{DateTime.Now.Month}-{DateTime.Now.Day}");
            if (!Directory.Exists(dirString))
            {
                Directory.CreateDirectory(dirString);
            }
            if (!File.Exists(filePath))
            {
                return "";
            }
            // FileShare.ReadWrite lets this read proceed while WritLogs holds the file open for
            // appending; this method does not take the lock on Instance.
            using (StreamReader sr = new StreamReader(new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))//读取时允许同时记录
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    logs += $"{line}\r\n";
                }

                sr.Close();
                sr.Dispose();
                return logs;
            }
        }
    }
}   
