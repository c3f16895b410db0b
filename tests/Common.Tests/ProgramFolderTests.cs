/*
 * Runs CommonHelper and LogHelper in a second application domain whose base directory ends in '/',
 * and checks what they store: service config values read back after each set and are empty before
 * any set, the operation log keeps ten concurrent lines but not an Administrator line, and
 * Logs/log.txt receives every line from 20000 parallel writes. Jobs return their results through
 * the domain data slot "result".
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    /// <summary>
    /// 在基目录以'/'结尾的应用程序域中运行，如同程序本身（测试运行器的基目录没有结尾的'/'）
    /// </summary>
    internal static class ProgramDomain
    {
        /// <summary>
        /// Shared by every test here; TrimEnd followed by appending '/' yields exactly one trailing
        /// slash, whatever the runner's base directory ends with.
        /// </summary>
        private static readonly AppDomain Domain = AppDomain.CreateDomain("program", null,
            new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/" });

        /// <summary>
        /// job在程序域中运行，以SetData("result", ...)交回结果
        /// </summary>
        public static string[] Run(CrossAppDomainDelegate job)
        {
            // DoCallBack runs the job to completion in the other domain, so GetData afterwards
            // sees what it stored; a job that stored nothing gives null.
            Domain.DoCallBack(job);
            return (string[])Domain.GetData("result");
        }
    }

    public class ProgramFolderTests
    {
        [Fact]
        public void ServiceConfigIsSavedOverwrittenAndEmptyWhenNeverSet()
        {
            var values = ProgramDomain.Run(() =>
            {
                // A new GUID key on each run keeps values saved by earlier runs out of the first
                // read.
                string key = "Key" + Guid.NewGuid().ToString("N");
                string never = CommonHelper.Instance.GetServiceConfig(key);
                CommonHelper.Instance.SetServiceConfig(key, "127.0.0.1");
                string first = CommonHelper.Instance.GetServiceConfig(key);
                CommonHelper.Instance.SetServiceConfig(key, "5555");
                AppDomain.CurrentDomain.SetData("result", new[] { never, first, CommonHelper.Instance.GetServiceConfig(key) });
            });
            Assert.Equal(new[] { "", "127.0.0.1", "5555" }, values);
        }

        [Fact]
        public void OperationLogKeepsLinesButNotAdministrators()
        {
            var seen = ProgramDomain.Run(() =>
            {
                string line = "张三 修改车辆 " + Guid.NewGuid(), admin = "Administrator 修改车辆 " + Guid.NewGuid();
                CommonHelper.Instance.WritLogs(admin);
                // 同时记录多条，记录的同时读取
                for (int i = 0; i < 10; i++) CommonHelper.Instance.WritLogs(line + " " + i);
                // Polls every 50 ms, at most 100 times (about 5 s), until all ten lines show,
                // allowing for writes that land after WritLogs returns.
                for (int i = 0; i < 100 && CommonHelper.Instance.ReadLogs().Split('\n').Count(l => l.Contains(line)) < 10; i++) Thread.Sleep(50);
                AppDomain.CurrentDomain.SetData("result", new[] { line, admin, CommonHelper.Instance.ReadLogs() });
            });
            // Ten matching lines means each call wrote one whole line, with none lost or merged.
            Assert.Equal(10, seen[2].Split('\n').Count(l => l.Contains(seen[0])));
            Assert.DoesNotContain(seen[1], seen[2]);
        }

        [Fact]
        public void DiagnosticLogReachesTheConfiguredFile()
        {
            var seen = ProgramDomain.Run(() =>
            {
                string text = "诊断 " + Guid.NewGuid(), logs = "";
                // 多个线程同时记录，每条都写入
                Parallel.For(0, 20000, i => LogHelper.WriteLog(LogLevelEnum.Warn, text));
                LogHelper.WriteLog(LogLevelEnum.Warn, text + " 完");
                string file = AppDomain.CurrentDomain.BaseDirectory + "Logs/log.txt";
                for (int i = 0; i < 100 && !logs.Contains(text + " 完"); i++)
                {
                    Thread.Sleep(100);
                    if (File.Exists(file))
                        using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                            logs = reader.ReadToEnd();
                }
                AppDomain.CurrentDomain.SetData("result", new[] { text, logs });
            });
            // 20001 is the 20000 parallel lines plus the closing marker, whose text also contains
            // the searched text.
            Assert.Equal(20001, seen[1].Split('\n').Count(line => line.Contains(seen[0])));
        }
    }
}
