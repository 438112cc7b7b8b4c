using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace launcher_template.MVVM.Model
{
    internal class SampServerInfo
    {
        public string HostName { get; set; }
        public int Players { get; set; }
    }

    // Reads a game server's information with the SA-MP query over UDP.
    internal class SampQuery
    {
        private const int ReceiveTimeout = 3000;
        private readonly string _ip;
        private readonly ushort _port;

        public SampQuery(string ip, ushort port)
        {
            _ip = ip;
            _port = port;
        }

        // Throws when the server does not answer within ReceiveTimeout.
        public SampServerInfo GetServerInfo()
        {
            IPAddress address = IPAddress.Parse(_ip);
            byte[] request = new byte[11];
            Encoding.ASCII.GetBytes("SAMP").CopyTo(request, 0);
            address.GetAddressBytes().CopyTo(request, 4);
            request[8] = (byte)(_port & 0xFF);
            request[9] = (byte)(_port >> 8);
            request[10] = (byte)'i';

            using (UdpClient client = new UdpClient())
            {
                client.Client.ReceiveTimeout = ReceiveTimeout;
                client.Connect(address, _port);
                client.Send(request, request.Length);
                IPEndPoint remote = null;
                byte[] answer = client.Receive(ref remote);
                // The 11 bytes of the request come back first, then password (1 byte),
                // players (2), max players (2), hostname length (4) and the hostname.
                return new SampServerInfo
                {
                    Players = BitConverter.ToUInt16(answer, 12),
                    // Servers send their hostname in the Cyrillic ANSI code page.
                    HostName = Encoding.GetEncoding(1251).GetString(answer, 20, BitConverter.ToInt32(answer, 16))
                };
            }
        }
    }
}
