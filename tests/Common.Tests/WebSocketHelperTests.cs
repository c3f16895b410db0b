using System;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    public class WebSocketHelperTests
    {
        /// <summary>
        /// 收一条消息，关闭时为null
        /// </summary>
        private static async Task<string> Receive(ClientWebSocket client)
        {
            var buffer = new byte[1024];
            var result = await client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
            // One ReceiveAsync into a 1024-byte buffer returns at most that much of a message; a
            // close frame maps to null so callers can loop until the server closes.
            return result.MessageType == WebSocketMessageType.Close ? null : Encoding.UTF8.GetString(buffer, 0, result.Count);
        }

        [Fact]
        public void NotifyReachesEveryClientAndCloseAllClientsClosesThem()
        {
            var helper = WebSocketHelper.Instance;
            var clients = Enumerable.Range(0, 10).Select(i => new ClientWebSocket()).ToArray();
            // 客户端连接的同时发送消息
            bool connected = false;
            // Notify keeps broadcasting while clients are being added, so the helper's client set
            // is changed and iterated at the same time.
            var notifying = Task.Run(() => { while (!connected) helper.Notify(); });
            foreach (var client in clients)
            {
                Assert.True(client.ConnectAsync(new Uri("ws://127.0.0.1:5556"), CancellationToken.None).Wait(5000));
            }
            connected = true;
            notifying.Wait();
            // Receives start only after all connects, so earlier notifications may miss a client;
            // the loop below calls Notify every 200 ms, up to 50 times, until every client has a
            // message.
            var first = clients.Select(Receive).ToArray();
            for (int i = 0; i < 50 && !Task.WaitAll(first, 200); i++) helper.Notify();
            Assert.All(first, message => Assert.StartsWith("服务器消息：", message.Result));

            helper.CloseAllClients();
            foreach (var client in clients)
            {
                string message;
                // Drains any queued notifications until the close frame arrives, giving each read
                // 5 s.
                do
                {
                    var next = Receive(client);
                    Assert.True(next.Wait(5000));
                    message = next.Result;
                } while (message != null);
            }
        }
    }
}
