// Stand-in for the host's TCP client: each message is one frame (a 4-byte little-endian length,
// then its bytes); "connected" and "disconnect" are raised when the connection opens and ends;
// the heart packets are sent again every second, the connect packet after each connect.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BRIVONOR.Toolchain.IO.Tcp
{
    public class TcpClientConnector : Connecter
    {
        private readonly object _lock = new object();
        private readonly List<byte[]> _heartData = new List<byte[]>();
        private byte[] _connectData;
        private TcpClient _client;
        private Timer _timer;

        public override event DataReceived ReceivedEvent;

        public override bool Init(string ip, int port)
        {
            var client = new TcpClient();
            try
            {
                client.Connect(ip, port);
            }
            catch (SocketException)
            {
                client.Dispose();
                return false;
            }
            lock (_lock)
            {
                _client?.Dispose();
                _client = client;
                _timer ??= new Timer(_ => SendHeart(), null, 1000, 1000);
            }
            ReceivedEvent?.Invoke(this, Encoding.UTF8.GetBytes("connected"));
            new Thread(() => Receive(client)) { IsBackground = true }.Start();
            if (_connectData != null)
            {
                SendData(_connectData);
            }
            return true;
        }

        private void Receive(TcpClient client)
        {
            try
            {
                var reader = new BinaryReader(client.GetStream());
                while (true)
                {
                    ReceivedEvent?.Invoke(this, reader.ReadBytes(reader.ReadInt32()));
                }
            }
            catch (Exception)
            {
                client.Dispose();
                ReceivedEvent?.Invoke(this, Encoding.UTF8.GetBytes("disconnect"));
            }
        }

        public override bool SendData(byte[] data)
        {
            lock (_lock)
            {
                try
                {
                    var writer = new BinaryWriter(_client.GetStream());
                    writer.Write(data.Length);
                    writer.Write(data);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private void SendHeart()
        {
            lock (_lock)
            {
                foreach (var heart in _heartData)
                {
                    SendData(heart);
                }
            }
        }

        public override void SetExtraParam(byte[] heartData, byte[] connectData)
        {
            lock (_lock)
            {
                if (heartData != null)
                {
                    _heartData.Add(heartData);
                }
                if (connectData != null)
                {
                    _connectData = connectData;
                }
            }
        }

        public override void Close()
        {
            lock (_lock)
            {
                _heartData.Clear();
                if (_client?.Connected == true)
                {
                    _client.Client.Shutdown(SocketShutdown.Send);
                }
            }
        }
    }
}
