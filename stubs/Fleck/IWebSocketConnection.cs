// Fleck 的替身（stand-in）：本机的 NuGet 不提供 Fleck 包，这里只有 WebSocketHelper 用到的成员。
using System;

namespace Fleck
{
    /// <summary>
    /// WebSocket连接
    /// </summary>
    public interface IWebSocketConnection
    {
        Action OnOpen { get; set; }

        Action OnClose { get; set; }

        Action<string> OnMessage { get; set; }

        WebSocketConnectionInfo ConnectionInfo { get; }

        bool IsAvailable { get; }

        /// <summary>
        /// Send returns nothing in this stub, while Fleck's Send returns a Task.
        /// </summary>
        void Send(string message);

        /// <summary>
        /// 开始关闭连接并立即返回，OnClose随后执行
        /// </summary>
        void Close();
    }

    /// <summary>
    /// 客户端地址信息
    /// </summary>
    public class WebSocketConnectionInfo
    {
        public string ClientIpAddress { get; set; }

        public int ClientPort { get; set; }
    }
}
