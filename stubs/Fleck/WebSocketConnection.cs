// Fleck 的替身（stand-in）：本机的 NuGet 不提供 Fleck 包，连接交给 WebSocketSharp-netstandard 的会话。
using System;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Fleck
{
    /// <summary>
    /// 一个客户端会话，以IWebSocketConnection交给调用方
    /// </summary>
    internal class WebSocketConnection : WebSocketBehavior, IWebSocketConnection
    {
        Action IWebSocketConnection.OnOpen { get; set; }

        Action IWebSocketConnection.OnClose { get; set; }

        Action<string> IWebSocketConnection.OnMessage { get; set; }

        public WebSocketConnectionInfo ConnectionInfo { get; private set; }

        public bool IsAvailable
        {
            get { return State == WebSocketState.Open; }
        }

        void IWebSocketConnection.Send(string message)
        {
            Send(message);
        }

        public void Close()
        {
            Context.WebSocket.CloseAsync();
        }

        protected override void OnOpen()
        {
            ConnectionInfo = new WebSocketConnectionInfo
            {
                ClientIpAddress = Context.UserEndPoint.Address.ToString(),
                ClientPort = Context.UserEndPoint.Port
            };
            ((IWebSocketConnection)this).OnOpen?.Invoke();
        }

        protected override void OnClose(CloseEventArgs e)
        {
            ((IWebSocketConnection)this).OnClose?.Invoke();
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            // Binary frames are dropped here, while Fleck hands them to OnBinary, which this stub
            // does not define.
            if (e.IsText)
            {
                ((IWebSocketConnection)this).OnMessage?.Invoke(e.Data);
            }
        }
    }
}
