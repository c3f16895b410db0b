/*
 * Runs a console host: it starts the TCP push server on the address and port given as arguments,
 * obtains the WebSocket helper, then reads commands from standard input until input ends. A "login
 * <id> <name> <extend>" line prints a new session token, "notify" broadcasts to WebSocket clients,
 * and end of input stops both servers.
 */
using System;
using SYLERO.CarManager.ServiceHost.Common;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using SYLERO.CarManager.ServiceHost.Entity;

namespace ServiceHostExample
{
    /// <summary>
    /// 示例：充当服务宿主，启动TCP与WebSocket服务，为用户登录
    /// 用法：mono ServiceHostExample.exe 127.0.0.1 5555
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Missing arguments throw IndexOutOfRangeException and a non-numeric port throws
            // FormatException, before anything starts.
            SocketServerHelper.Instance.StartSocket(args[0], int.Parse(args[1]));
            var webSocket = WebSocketHelper.Instance;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries lets runs of spaces act as one separator, so "login  5  u1
                // pc" still yields four words.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 4 && words[0] == "login")
                {
                    // An Id that is not an integer throws out of Main, skipping the shutdown calls
                    // below.
                    var user = new UserInfo { Id = int.Parse(words[1]), UserName = words[2], Extend = words[3] };
                    Console.WriteLine(Session.Instance.CreateToken(user));
                }
                else if (line.Trim() == "notify")
                {
                    webSocket.Notify();
                }
            }
            SocketServerHelper.Instance.StopSpcket();
            webSocket.CloseAllClients();
            //各连接的接收线程是前台线程，需结束进程
            Environment.Exit(0);
        }
    }
}
