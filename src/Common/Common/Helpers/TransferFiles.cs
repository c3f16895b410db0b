/*
 * Blocking helpers that send and receive byte arrays over a connected socket, either of a known
 * size or framed with a 4-byte length prefix. They loop because a single Send or Receive call may
 * move only part of the data.
 */
using System.Net.Sockets;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    public class TransferFiles
    {
        // 发送定长数据
        public static int SendData(Socket s, byte[] data)
        {
            int total = 0;
            int size = data.Length;
            int dataleft = size;
            int sent;
            while (total < size)
            {
                sent = s.Send(data, total, dataleft, SocketFlags.None);
                total += sent;
                dataleft -= sent;
            }
            return total;
        }
        // 接收定长数据
        public static byte[] ReceiveData(Socket s, int size)
        {
            // Returns null instead of a partial array if the peer closes (Receive returns 0)
            // before size bytes arrive.
            int total = 0; int dataleft = size; byte[] data = new byte[size]; int recv;
            while (total < size)
            {
                recv = s.Receive(data, total, dataleft, SocketFlags.None);
                if (recv == 0)
                {
                    data = null; break;
                }
                total += recv;
                dataleft -= recv;
            }
            return data;
        }
        // 发送变长数据
        public static int SendVarData(Socket s, byte[] data)
        {
            int total = 0;
            int size = data.Length;
            int dataleft = size;
            int sent;
            byte[] datasize = new byte[4];
            try
            {
                // The prefix is the int length in BitConverter byte order, which is little-endian
                // on common hardware: a 300-byte payload goes out as 2C 01 00 00 followed by the
                // 300 bytes.
                datasize = System.BitConverter.GetBytes(size);
                sent = s.Send(datasize);
                while (total < size)
                {
                    sent = s.Send(data, total, dataleft, SocketFlags.None); total += sent;
                    dataleft -= sent;
                } return total;
            }
            catch { return 3; }
        }
        // 接收变长数据
        public static byte[] ReceiveVarData(Socket s)
        {
            int total = 0;
            int recv;
            byte[] datasize = new byte[4];
            // The prefix is read with one Receive call and decoded with BitConverter, matching
            // SendVarData between machines of the same byte order.
            recv = s.Receive(datasize, 0, 4, SocketFlags.None);
            int size = System.BitConverter.ToInt32(datasize, 0);
            int dataleft = size;
            // A zero prefix gives an empty array, which ReceiveFiles treats as the end of a file;
            // a connection closed during the payload gives null.
            byte[] data = new byte[size];
            while (total < size)
            {
                recv = s.Receive(data, total, dataleft, SocketFlags.None);
                if (recv == 0)
                {
                    data = null; break;
                }
                total += recv;
                dataleft -= recv;
            }
            return data;
        }
    }
}
