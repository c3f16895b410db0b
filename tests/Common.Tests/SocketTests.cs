/*
 * Exercises the TCP push server and the TransferFiles helpers over loopback. A connecting client
 * first receives TcpHeader.ConnectionState. An "FF01" + id message is echoed back and records the
 * client's endpoint in Session.DictionaeryIps, after which SendMessage reaches that user by id. A
 * second login of the same user notifies and drops the old connection, and parallel clients each
 * get their own echoes. After StopSpcket the port refuses connections and the server can start
 * again. A second test sends variable-length and fixed-size blocks between two sockets.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SYLERO.CarManager.ServiceHost.Common;
using SYLERO.CarManager.ServiceHost.Common.Helpers;
using SYLERO.CarManager.ServiceHost.Entity;
using Xunit;

// 推送测试测量进程的CPU时间，测试不并行
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Common.Tests
{
    public class SocketTests
    {
        /// <summary>
        /// Reads exactly length bytes as ASCII; ReceiveData gives null once the peer has shut down,
        /// which would make GetString throw.
        /// </summary>
        private static string Read(Socket client, int length)
        {
            return Encoding.ASCII.GetString(TransferFiles.ReceiveData(client, length));
        }

        /// <summary>
        /// Binding port 0 asks the OS for an unused port, which is then released for the server to
        /// bind.
        /// </summary>
        private static int FreePort()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        /// <summary>
        /// 服务端socket是静态的：推送的各步骤在同一个测试中
        /// </summary>
        [Fact]
        public void PushServerRegistersUsersPushesAndStops()
        {
            int port = FreePort();
            SocketServerHelper.Instance.StartSocket("127.0.0.1", port);
            using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 5000 })
            {
                client.Connect("127.0.0.1", port);
                Assert.Equal(TcpHeader.ConnectionState, Read(client, 4));
                client.Send(Encoding.ASCII.GetBytes("FF017001"));
                // The registration comes back verbatim as 8 bytes: "FF01" plus the 4-digit id.
                Assert.Equal("FF017001", Read(client, 8));
                // The stored value is the endpoint the server sees for this client, which is the
                // client's own local address and port.
                Assert.Equal(client.LocalEndPoint.ToString(), Session.Instance.DictionaeryIps[7001]);

                Assert.True(SocketServerHelper.Instance.SendMessage(TcpHeader.StaffInfoChanged, 7001));
                Assert.Equal("FF03", Read(client, 4));
                Assert.True(SocketServerHelper.Instance.SendMessage(new byte[] { 1, 2, 3 }, 7001));
                Assert.Equal(new byte[] { 1, 2, 3 }, TransferFiles.ReceiveData(client, 3));
                // 7999 was never registered, so SendMessage returns false instead of throwing.
                Assert.False(SocketServerHelper.Instance.SendMessage("FF03", 7999));

                // 同一用户再次登录：旧连接收到他人登录并被移除
                var user = new UserInfo { Id = 7001, UserName = "lisi", Extend = "app" };
                Session.Instance.CreateToken(user);
                Session.Instance.CreateToken(user);
                // After these logins the old connection receives "FF02" + id + "-" + Extend, 12
                // bytes here, and is unregistered, so the next send to 7001 fails.
                Assert.Equal("FF027001-app", Read(client, 12));
                Assert.False(SocketServerHelper.Instance.SendMessage("FF03", 7001));
            }

            // 多个客户端同时发送：各自收到自己的回复，登记的是自己的连接
            Parallel.For(7101, 7105, id =>
            {
                using (var client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 5000 })
                {
                    client.Connect("127.0.0.1", port);
                    Read(client, 4);
                    // Four clients (ids 7101 to 7104) each make 3000 round trips at once; each
                    // must read back its own id, so replies must not cross connections.
                    for (int i = 0; i < 3000; i++)
                    {
                        client.Send(Encoding.ASCII.GetBytes("FF01" + id));
                        Assert.Equal("FF01" + id, Read(client, 8));
                    }
                    Assert.Equal(client.LocalEndPoint.ToString(), Session.Instance.DictionaeryIps[id]);
                }
            });
            SocketServerHelper.Instance.StopSpcket();
            using (var late = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                // Once stopped, nothing listens on the port, so Connect is refused.
                Assert.Throws<SocketException>(() => late.Connect("127.0.0.1", port));
            }

            // 关闭后可再次启动；再关闭后监听线程不再空转
            port = FreePort();
            SocketServerHelper.Instance.StartSocket("127.0.0.1", port);
            using (var again = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 5000 })
            {
                again.Connect("127.0.0.1", port);
                Assert.Equal(TcpHeader.ConnectionState, Read(again, 4));
            }
            SocketServerHelper.Instance.StopSpcket();
            Thread.Sleep(500);
            // After 500 ms to settle, one second is sampled; under 500 ms of process CPU in that
            // second means no thread is spinning, and this is why tests here run one at a time.
            var cpu = Process.GetCurrentProcess().TotalProcessorTime;
            Thread.Sleep(1000);
            Assert.True((Process.GetCurrentProcess().TotalProcessorTime - cpu).TotalMilliseconds < 500);
        }

        [Fact]
        public void TransferFilesCarriesVariableAndFixedLengthData()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var sender = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                sender.Connect(listener.LocalEndpoint);
                using (var receiver = listener.AcceptSocket())
                {
                    byte[] name = Encoding.Unicode.GetBytes("车辆清单.xlsx");
                    // Both send helpers return the payload byte count.
                    Assert.Equal(name.Length, TransferFiles.SendVarData(sender, name));
                    // ReceiveVarData takes no length from the caller, so the size must travel with
                    // the data.
                    Assert.Equal(name, TransferFiles.ReceiveVarData(receiver));

                    // A 70000-byte random block checks that ReceiveData gathers the full count
                    // across partial reads.
                    var block = new byte[70000];
                    new Random(1).NextBytes(block);
                    Assert.Equal(block.Length, TransferFiles.SendData(sender, block));
                    Assert.Equal(block, TransferFiles.ReceiveData(receiver, block.Length));

                    sender.Shutdown(SocketShutdown.Send);
                    // With the sender's send side shut down, ReceiveData returns null rather than
                    // a short array.
                    Assert.Null(TransferFiles.ReceiveData(receiver, 4));
                }
            }
            listener.Stop();
        }
    }
}
