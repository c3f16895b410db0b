/*
 * TCP server, reached through the static Instance, that accepts connections on one listening
 * thread and gives each client its own receiving thread. Connected sockets are kept in
 * _clientSockets under their remote "ip:port" text. A client that sends the connection header
 * followed by its user id is recorded in Session.Instance.DictionaeryIps, so the send and remove
 * methods can resolve a user id to an endpoint and then to a socket. StartSocket must run before
 * the other members do anything useful, and StopSpcket disposes the listener, which ends the
 * listening thread.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    /// <summary>
    /// TCP通讯业务封装
    /// </summary>
    public class SocketServerHelper
    {
        public static SocketServerHelper Instance { get; set; }

        private static Socket _serverSocket;

        //保存服务端监听线程
        private static Thread _listenThread;

        /// <summary>
        /// Keyed by remote endpoint text; the ConcurrentDictionary is used through IDictionary,
        /// whose Add throws if the key already exists.
        /// </summary>
        private static IDictionary<string, Socket> _clientSockets;

        static SocketServerHelper()
        {
            Instance = new SocketServerHelper();
            _clientSockets = new ConcurrentDictionary<string, Socket>();
        }

        /// <summary>
        /// 监听客户端连接
        /// </summary>
        static void ListenClientConnect()
        {
            while (true)
            {
                try
                {
                    // Accept blocks until a client connects; disposing _serverSocket in StopSpcket
                    // makes it throw ObjectDisposedException, which ends this loop, while any
                    // other failure is ignored and accepting continues.
                    Socket clientSocket = _serverSocket.Accept();
                    // Every new client first receives the connection header as ASCII.
                    clientSocket.Send(Encoding.ASCII.GetBytes(TcpHeader.ConnectionState));
                    Thread receiveThread = new Thread(ReceiveMessage);
                    // One thread per client, handed the socket as its start argument.
                    receiveThread.Start(clientSocket);
                }
                catch (ObjectDisposedException)
                {
                    //监听socket已关闭，结束监听线程
                    break;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 接收消息
        /// </summary>
        /// <param name="clientSocket"></param>
        static void ReceiveMessage(object clientSocket)
        {
            Socket myClientSocket = (Socket)clientSocket;
            byte[] result = new byte[1024];//数据缓存区1K，每个连接各自一个
            // The socket is registered before the first read, so sends can reach it as soon as the
            // user id mapping arrives.
            _clientSockets.Add(myClientSocket.RemoteEndPoint.ToString(), myClientSocket);
            while (true)
            {
                try
                {
                    //通过clientSocket接收数据
                    int receiveNumber = myClientSocket.Receive(result);
                    // When the client closes, Receive returns 0, the resulting empty string makes
                    // ParseMessage's Substring throw, and the catch below shuts the socket and
                    // ends the thread; any other receive or parse error ends it the same way.
                    ParseMessage(Encoding.ASCII.GetString(result, 0, receiveNumber), myClientSocket);
                    Console.WriteLine("接收客户端{0}消息{1}", myClientSocket.RemoteEndPoint.ToString(), Encoding.ASCII.GetString(result, 0, receiveNumber));
                }
                catch (Exception)
                {
                    myClientSocket.Shutdown(SocketShutdown.Both);
                    myClientSocket.Close();
                    break;
                }
            }
        }

        private static void ParseMessage(string message, Socket socket)
        {
            // The first four characters are the message code and the rest is the payload; a
            // message shorter than four characters throws here.
            string code = message.Substring(0, 4);
            string msg = message.Substring(4);
            // For the connection header, the payload must parse as the user id: if the header is
            // followed by 42, user 42 is mapped to this socket's endpoint, replacing any older
            // endpoint for that user. Other codes are ignored.
            if (code == TcpHeader.ConnectionState)
            {
                // Locking the dictionary serializes updates coming from different client threads.
                lock (Session.Instance.DictionaeryIps)
                {
                    if (!Session.Instance.DictionaeryIps.ContainsKey(int.Parse(msg)))
                    {
                        Session.Instance.DictionaeryIps.Add(int.Parse(msg), socket.RemoteEndPoint.ToString());
                    }
                    else
                    {
                        if (Session.Instance.DictionaeryIps[int.Parse(msg)] != socket.RemoteEndPoint.ToString())
                            Session.Instance.DictionaeryIps[int.Parse(msg)] = socket.RemoteEndPoint.ToString();
                    }
                }
                // The whole message is echoed back to the client unchanged.
                byte[] buffer = Encoding.ASCII.GetBytes(message);
                socket.Send(buffer);
            }
        }

        /// <summary>
        /// Reads four length-prefixed UTF-16 fields (name, length, packet count, extension), then
        /// length-prefixed chunks, appending each chunk to a file of that name in the current
        /// directory until a zero-length chunk arrives; it then closes the file and the client.
        /// </summary>
        static void ReceiveFiles(Socket client)
        {
            string FileName = System.Text.Encoding.Unicode.GetString(TransferFiles.ReceiveVarData(client)); // 接收文件名
            string FileLength = System.Text.Encoding.Unicode.GetString(TransferFiles.ReceiveVarData(client)); // 接收文件长度
            int nPkts = int.Parse(System.Text.Encoding.Unicode.GetString(TransferFiles.ReceiveVarData(client))); // 接收数据包个数
            string FileExt = System.Text.Encoding.Unicode.GetString(TransferFiles.ReceiveVarData(client)); // 接收文件后缀

            FileStream fd = new FileStream(System.IO.Path.Combine(
                System.Environment.CurrentDirectory, FileName), FileMode.Create, FileAccess.Write);
            int cnt = 0;
            while (true)
            {
                byte[] Data = TransferFiles.ReceiveVarData(client);
                if (Data.Length == 0) break; // 如果数据长度为0则中止传送
                cnt++;
                fd.Write(Data, 0, Data.Length); // 写入文件
            }
            fd.Close();
            client.Close();
        }

        /// <summary>
        /// 启动tcp
        /// </summary>
        /// <param name="ip">ip地址</param>
        /// <param name="port">端口号</param>
        public void StartSocket(string ip, int port)
        {
            // Failures such as an unparsable ip or a port already in use are logged and not
            // rethrown, so the caller gets no signal of whether the server started.
            try
            {
                //通过Socket监听客户端连接
                //声明IP地址
                IPAddress address = IPAddress.Parse(ip);
                //初始化socket
                _serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                //监听端口
                IPEndPoint ipEndPoint = new IPEndPoint(address, port);
                TcpListener testSocket = new TcpListener(ipEndPoint);
                testSocket.Stop();
                //绑定socket
                _serverSocket.Bind(ipEndPoint);
                //预备监听队列
                _serverSocket.Listen(1000);
                LogHelper.WriteLog(LogLevelEnum.Error, $"启动监听{_serverSocket.LocalEndPoint.ToString()}成功");
                //启动监听线程
                _listenThread = new Thread(ListenClientConnect);
                // The listening thread and the receive threads are foreground threads, so they
                // keep the process alive until their loops end.
                _listenThread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevelEnum.Error, "Socket启动异常", ex);
            }
        }

        /// <summary>
        /// 关闭Socket
        /// </summary>
        public void StopSpcket()
        {
            try
            {
                // Only the listener is shut down and disposed here; client sockets and their
                // threads are left as they are, and errors are swallowed.
                if (_serverSocket.Connected)
                {
                    _serverSocket.Shutdown(SocketShutdown.Both);
                }
                _serverSocket.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 发送字节数据
        /// </summary>
        /// <param name="data"></param>
        public bool SendMessage(byte[] data, int userId)
        {
            try
            {
                // Two lookups: user id to endpoint in Session, then endpoint to socket; a miss at
                // either step returns false without sending.
                if (!Session.Instance.DictionaeryIps.ContainsKey(userId))
                {
                    return false;
                }
                var key = Session.Instance.DictionaeryIps[userId];
                if (!_clientSockets.ContainsKey(key))
                {
                    return false;
                }
                // Returns true when Send reports any bytes sent; a Send exception is logged and
                // gives false.
                return _clientSockets[key].Send(data) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevelEnum.Error, "发送TCP消息时发生异常", ex);
                return false;
            }
        }

        /// <summary>
        /// 使用tcp发送消息
        /// </summary>
        /// <param name="message"></param>
        public bool SendMessage(string message, int userId)
        {
            try
            {
                if (!Session.Instance.DictionaeryIps.ContainsKey(userId))
                {
                    return false;
                }
                var key = Session.Instance.DictionaeryIps[userId];
                if (!_clientSockets.ContainsKey(key))
                {
                    return false;
                }
                var socket = _clientSockets[key];
                // ASCII encoding turns every non-ASCII character into '?', so only ASCII text
                // reaches the client unchanged.
                byte[] buffer = Encoding.ASCII.GetBytes(message);
                return socket.Send(buffer) > 0;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevelEnum.Error, "发送TCP消息时发生异常", ex);
                return false;
            }
        }

        /// <summary>
        /// 移除连接
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool RmoveSocket(int userId)
        {
            try
            {
                if (!Session.Instance.DictionaeryIps.ContainsKey(userId))
                {
                    return false;
                }
                var key = Session.Instance.DictionaeryIps[userId];

                // Only the endpoint-to-socket entry is removed; the user's Session entry stays, so
                // later sends for that user return false at the second lookup, and the socket
                // itself is not closed here.
                return _clientSockets.Remove(key);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(LogLevelEnum.Error, "发送TCP消息时发生异常", ex);
                return false;
            }
        }
    }
}
