// Stand-in for the fibre laser, a device that is not here. It answers the hex-text frames MainForm sends,
// on TCP 127.0.0.1:8099 (several clients, each on its own thread) and UDP 127.0.0.1:8098, with the serial
// number and lock date given on its command line and its own clock. Its key check is a licence check:
// it refuses every key. Each frame it takes is written to its output.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalteNo;

namespace StandIns
{
    /// <summary>
    /// Each TCP chunk or UDP datagram is split into CR-ended frames and given to Answer, which
    /// drops any frame that does not start with FEFEFE68, end with 55, carry a data length in bytes
    /// 8–9 equal to its total size minus 13, match the CRC over the bytes from offset 4, or address
    /// FFFF. It builds replies with MainForm's own framing, using the request command ORed with
    /// 0x80.
    /// </summary>
    class Laser
    {
        private int iSerialNumber;
        private DateTime lockDate;

        public Laser(int serialNumber, DateTime lockDate)
        {
            iSerialNumber = serialNumber;
            this.lockDate = lockDate;
        }

        public void Run()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 8099);
            listener.Start();
            Thread udpThread = new Thread(ServeUdp);
            udpThread.IsBackground = true;
            udpThread.Start();
            Console.WriteLine("laser listening");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread tcpThread = new Thread(() => ServeTcp(client));
                tcpThread.IsBackground = true;
                tcpThread.Start();
            }
        }

        private void ServeTcp(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] buffer = new byte[3000];
                string received = "";
                int len;
                while ((len = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    received += Encoding.ASCII.GetString(buffer, 0, len);
                    int end;
                    while ((end = received.IndexOf('\r')) >= 0)
                    {
                        string reply = Answer(received.Substring(0, end));
                        received = received.Substring(end + 1);
                        if (reply != null)
                        {
                            byte[] replyBytes = Encoding.ASCII.GetBytes(reply);
                            stream.Write(replyBytes, 0, replyBytes.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            client.Close();
        }

        private void ServeUdp()
        {
            UdpClient udpClient = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8098));
            IPEndPoint sender = null;
            while (true)
            {
                byte[] received = udpClient.Receive(ref sender);
                foreach (string frame in Encoding.ASCII.GetString(received).Split('\r'))
                {
                    string reply = Answer(frame);
                    if (reply != null)
                    {
                        byte[] replyBytes = Encoding.ASCII.GetBytes(reply);
                        udpClient.Send(replyBytes, replyBytes.Length, sender);
                    }
                }
            }
        }

        // one frame without its CR -> the reply frame, or null for a frame it does not take
        private string Answer(string frame)
        {
            if (frame.StartsWith("FEFEFE68") == false || frame.EndsWith("55") == false)
            {
                return null;
            }
            byte[] recByts;
            try
            {
                recByts = MainForm.HexStrToBytes(frame);
            }
            catch (FormatException)
            {
                return null;
            }
            if (recByts == null || recByts.Length < 13 || recByts.Length != 13 + ((recByts[8] << 8) | recByts[9]))
            {
                return null;
            }
            ushort Check16 = MainForm.GetCRC(recByts, 4, recByts.Length - 7);
            if (recByts[recByts.Length - 3] != (byte)(Check16 >> 8) || recByts[recByts.Length - 2] != (byte)Check16 || recByts[4] != 0xFF || recByts[5] != 0xFF)
            {
                return null;
            }
            byte[] data;
            switch (recByts[6])
            {
                case 0x38:
                    DateTime now = DateTime.Now;
                    data = new byte[] { (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second };
                    break;
                case 0x43:
                    data = new byte[] { (byte)(lockDate.Year - 2000), (byte)lockDate.Month, (byte)lockDate.Day, 0 };
                    break;
                case 0x45:
                    data = new byte[] { (byte)(iSerialNumber >> 24), (byte)(iSerialNumber >> 16), (byte)(iSerialNumber >> 8), (byte)iSerialNumber };
                    break;
                case 0x44:
                    if (recByts.Length != 21)
                    {
                        return null;
                    }
                    // the key check: every key is refused (the first data byte is not 0xAA)
                    data = new byte[] { 0x00, 0x00 };
                    break;
                default:
                    return null;
            }
            Console.WriteLine(frame);
            return MainForm.GetSendComm(0xFFFF, (byte)(recByts[6] | 0x80), data, data.Length);
        }
    }
}
