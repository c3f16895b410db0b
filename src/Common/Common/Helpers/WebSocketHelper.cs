/*
 * WebSocket server built on Fleck that listens on port 5556 on all interfaces and keeps open
 * connections keyed by client "ip:port". The static constructor creates Instance, so the server
 * starts the first time the class is touched. The open and close handlers add and remove
 * connections, Notify pushes a timestamp text to every available client, and CloseAllClients
 * closes them all.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Fleck;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// WebSocket服务端
    /// </summary>
    public class WebSocketHelper
    {
        /// <summary>
        /// 单例
        /// </summary>
        public static WebSocketHelper Instance { get; set; }

        /// <summary>
        /// Read by Notify and CloseAllClients on caller threads while Fleck's handlers add and
        /// remove entries; ConcurrentDictionary.Values returns a snapshot, so iterating while a
        /// close handler removes an entry does not throw.
        /// </summary>
        static IDictionary<string, IWebSocketConnection> dic_Sockets;
        /// <summary>
        /// 实例化
        /// </summary>
        static WebSocketHelper()
        {
            // Created before Instance, because the constructor starts the server whose handlers
            // use this dictionary.
            dic_Sockets = new ConcurrentDictionary<string, IWebSocketConnection>();
            Instance = new WebSocketHelper();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public WebSocketHelper()
        {
            // RestartAfterListenError makes Fleck restart the listener after an accept error
            // instead of stopping.
            var server = new WebSocketServer("ws://0.0.0.0:5556", true) { RestartAfterListenError = true };
            server.Start((socket) =>
            {
                socket.OnOpen = () =>
                {
                    string ipSocket = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort;
                    // Add through IDictionary throws if the same ip:port is already present.
                    dic_Sockets.Add(ipSocket, socket);
                    Console.WriteLine(DateTime.Now.ToString() + "|服务器:和客户端网页:" + ipSocket + " 建立WebSock连接！");
                };
                socket.OnClose = () =>
                {
                    string ipSocket = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort;
                    if (dic_Sockets.ContainsKey(ipSocket))
                    {
                        dic_Sockets.Remove(ipSocket);
                    }
                    Console.WriteLine(DateTime.Now.ToString() + "|服务器:和客户端网页:" + ipSocket + " 断开WebSock连接！");
                };
                socket.OnMessage = (message) =>
                {
                    string ipSocket = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort;
                    Console.WriteLine(DateTime.Now.ToString() + "|服务器:【收到】来客户端网页:" + ipSocket + "的信息：\n" + message);
                };
            });
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        public void Notify()
        {
            foreach (var socket in dic_Sockets.Values)
            {
                if (socket.IsAvailable)
                {
                    socket.Send("服务器消息：" + DateTime.Now.ToString());
                }
            }
        }

        /// <summary>
        /// 关闭所有socket连接
        /// </summary>
        public void CloseAllClients()
        {
            foreach (var socket in dic_Sockets.Values)
            {
                if (socket != null)
                {
                    // Each Close triggers the OnClose handler, which removes that entry from the
                    // dictionary.
                    socket.Close();
                }
            }
        }
    }
}
