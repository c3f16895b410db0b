/*
 * Asynchronous logging through log4net. WriteLog wraps level, text and source in an IsonforLogInfo
 * and enqueues it, and a single background thread started by the static constructor drains the
 * queue, passing each entry to the log4net method for its level. log4net is configured lazily from
 * Config/log4net.config.xml the first time an entry is written, so a missing or bad configuration
 * only shows up on that thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Threading;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// 日志记录等级
    /// </summary>
    [Serializable]
    public enum LogLevelEnum
    {
        Debug = 1,
        Info = 2,
        Warn = 3,
        Error = 4,
        Fatal = 5
    }

    [Serializable]
    public class IsonforLogInfo
    {
        /// <summary>
        /// Internal, so only code in this assembly chooses the level that routes the entry.
        /// </summary>
        internal LogLevelEnum LogLevel { get; set; }

        public string Source { get; set; }

        public string LogText { get; set; }

        public static IsonforLogInfo GetLogObject(LogLevelEnum logLevel, string source, string logText)
        {
            return new IsonforLogInfo
            {
                LogLevel = logLevel,
                LogText = logText,
                Source = source
            };
        }

        /// <summary>
        /// log4net receives the object itself, so this text is what appears as the logged message.
        /// </summary>
        public override string ToString()
        {
            return $"{Environment.NewLine}source: {Source}logText:{LogText}";
        }
    }

    public static class LogHelper
    {
        private static log4net.ILog _logger;
        private static readonly ConcurrentQueue<IsonforLogInfo> LogQueue;

        static LogHelper()
        {
            LogQueue = new ConcurrentQueue<IsonforLogInfo>();
            StartLogging();
        }

        /// <summary>
        /// The loop never ends, but the thread is a background thread, so entries still queued when
        /// the process exits are dropped.
        /// </summary>
        private static void StartLogging()
        {
            var thread = new Thread(() =>
            {
                while (true)
                {
                    // When the queue is empty the thread sleeps three seconds, so a new entry can
                    // wait up to that long before it is written.
                    if (!LogQueue.TryDequeue(out IsonforLogInfo logInfo))
                        Thread.Sleep(3000);
                    else
                        PersistentLogObject(logInfo);
                }
            }) { Name = "YYLoggingThread", IsBackground = true };
            thread.Start();
        }

        private static void PersistentLogObject(IsonforLogInfo logInfo)
        {
            try
            {
                InitLogger();
                if (logInfo == null) return;
                switch (logInfo.LogLevel)
                {
                    case LogLevelEnum.Debug:
                        _logger.Debug(logInfo);
                        break;
                    case LogLevelEnum.Info:
                        _logger.Info(logInfo);
                        break;
                    case LogLevelEnum.Warn:
                        _logger.Warn(logInfo);
                        break;
                    case LogLevelEnum.Error:
                        _logger.Error(logInfo);
                        break;
                    case LogLevelEnum.Fatal:
                        _logger.Fatal(logInfo);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are turned into a new Error entry on the queue instead of being thrown,
                // so the logging thread keeps running.
                WriteLog(LogLevelEnum.Error, "PersistentLogObject error", ex, "LogHelper");
            }
        }

        private static void InitLogger()
        {
            // Only the dequeuing thread calls this method, so the null check needs no lock.
            if (_logger != null) return;
            log4net.Config.XmlConfigurator.Configure(new FileInfo(CommonHelper.Instance.GetCurrentConfigDirectory() + "log4net.config.xml"));
            _logger = log4net.LogManager.GetLogger(typeof(LogHelper));
            if (_logger == null)
            {
                throw new ConfigurationErrorsException("Can not get logger!");
            }
        }

        public static void WriteLog(LogLevelEnum logLevel, string logText, Exception exception = null, string source = null)
        {
            // The exception's ToString output, stack trace included, is appended to the text.
            if (exception != null)
                logText = $"{logText}, 异常信息:{exception}";
            IsonforLogInfo logInfo = IsonforLogInfo.GetLogObject(logLevel, source, logText);
            LogQueue.Enqueue(logInfo);
        }
    }
}
