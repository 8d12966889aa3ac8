// Stand-in for the maker's activation server, which is not here: a WebSocket server on 127.0.0.1:8001.
// It hands out activation keys, so it is a licence server, and this stand-in always refuses: it answers a
// well-formed 'inquire' for any machine code with {"return": "inquire", "result": false}, DES-encrypted with
// EncryptUtils and written as b'...', and ignores what it cannot decrypt. Each machine code asked for is
// written to its output.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using CalteNo;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace StandIns
{
    class ActivationServer : WebSocketBehavior
    {
        // the DES key that MainForm.lblReCapture_Click uses
        private static byte[] key = Encoding.Default.GetBytes("YOUR_KEY");

        public static void Run()
        {
            WebSocketServer server = new WebSocketServer("ws://127.0.0.1:8001");
            server.AddWebSocketService<ActivationServer>("/");
            server.Start();
            Console.WriteLine("server listening");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            string inquiry;
            try
            {
                inquiry = EncryptUtils.myDesDecrypt(e.Data, key);
            }
            catch (FormatException)
            {
                return;
            }
            catch (CryptographicException)
            {
                return;
            }
            Match match = Regex.Match(inquiry, "'data_type':'inquire','code':'select \\* from crc_inquire where machine_code = \"([0-9A-F]{8})\"");
            if (match.Success)
            {
                Console.WriteLine("inquire " + match.Groups[1].Value);
                Send("b'" + EncryptUtils.myDesEncrypt(Encoding.Default.GetBytes("{\"return\": \"inquire\", \"result\": false}"), key) + "'");
            }
        }
    }
}
