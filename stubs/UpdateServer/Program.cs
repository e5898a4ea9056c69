// Stands in for the update server: a loopback HTTP responder that answers the add-in's version request
// (GET [http://any-host]/checkDesktopVersion?...) with the text given on the command line.
// Usage: mono UpdateServer.exe PORT TEXT; the add-in reaches it with http_proxy=http://127.0.0.1:PORT.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace UpdateServer
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: UpdateServer PORT TEXT");
                return 2;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Update server on 127.0.0.1:" + args[0] + " answering \"" + args[1] + "\"");
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        Answer(client.GetStream(), args[1]);
                    }
                    catch (IOException e)
                    {
                        Console.Error.WriteLine(e.Message);
                    }
                }
            }
        }

        static void Answer(NetworkStream stream, string text)
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            if (requestLine == null)
                return;
            // Skip the headers; a GET has no body.
            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
            {
            }
            Console.WriteLine(requestLine);

            // The target is an absolute URI through a proxy, or a path when asked directly.
            string[] parts = requestLine.Split(' ');
            string target = parts.Length > 1 ? parts[1] : "";
            string path = Uri.IsWellFormedUriString(target, UriKind.Absolute) ? new Uri(target).AbsolutePath : target.Split('?')[0];

            bool found = parts[0] == "GET" && path == "/checkDesktopVersion";
            byte[] body = Encoding.UTF8.GetBytes(found ? text : "Not Found");
            string head = "HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\n"
                + "Content-Type: text/plain; charset=utf-8\r\n"
                + "Content-Length: " + body.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            stream.Write(body, 0, body.Length);
        }
    }
}
