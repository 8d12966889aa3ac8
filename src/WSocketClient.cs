/*
 * Wraps a WebSocket4Net connection to one URL. The constructor forwards each incoming text message
 * to MessageReceived, Start opens the socket, SendMessage writes text to it, and Dispose closes
 * and releases it. Attach a handler before Start, because a message is passed on only if a handler
 * is set when it arrives.
 */
using System;
using WebSocket4Net;

namespace WebSocketClient
{
    public class WSocketClient : IDisposable
    {
        private WebSocket webSocket;

        public event Action<string> MessageReceived;

        public WSocketClient(string url)
        {
            webSocket = new WebSocket(url);
            webSocket.MessageReceived += (sender, e) =>
            {
                if (MessageReceived != null)
                {
                    MessageReceived(e.Message);
                }
            };
        }

        public void Start()
        {
            webSocket.Open();
        }

        public void SendMessage(string message)
        {
            webSocket.Send(message);
        }

        public void Dispose()
        {
            webSocket.Close();
            webSocket.Dispose();
        }
    }
}
