// Fleck 的替身（stand-in）：本机的 NuGet 不提供 Fleck 包，这里只有 WebSocketHelper 用到的成员，
// WebSocket 协议由 NuGet 提供的 WebSocketSharp-netstandard 处理，不手写帧。
using System;

namespace Fleck
{
    /// <summary>
    /// WebSocket服务端：在location的端口上监听所有地址
    /// </summary>
    public class WebSocketServer
    {
        private readonly WebSocketSharp.Server.WebSocketServer _server;

        public WebSocketServer(string location, bool supportDualStack = true)
        {
            // supportDualStack is ignored here. In Fleck it lets one socket take both IPv4 and
            // IPv6.
            _server = new WebSocketSharp.Server.WebSocketServer(new Uri(location).Port);
        }

        /// <summary>
        /// 监听出错后是否重启
        /// </summary>
        public bool RestartAfterListenError { get; set; }

        /// <summary>
        /// 启动服务，每个新连接先交给config设置事件
        /// </summary>
        /// <param name="config"></param>
        public void Start(Action<IWebSocketConnection> config)
        {
            _server.AddWebSocketService<WebSocketConnection>("/", config);
            _server.Start();
        }
    }
}
