// Stand-in for the device that StradaEmb talks to over TCP (the real one listens on port 7743).
// It listens on 127.0.0.1 on the port given (0 picks a free one), takes one connection at a time,
// reads until the client closes and prints one line saying what came: the "Hello" connection
// test, a 256-byte command (decoded), or a file (its size and first bytes; it is saved in the
// folder given). It never replies.
// Usage: DeviceStandIn.exe [port, default 7743] [folder for received files, default .]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DeviceStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 7743;
            string folder = args.Length > 1 ? args[1] : ".";
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            for (int count = 1; ; count++)
            {
                byte[] data;
                using (TcpClient client = listener.AcceptTcpClient())
                using (MemoryStream received = new MemoryStream())
                {
                    client.GetStream().CopyTo(received);
                    data = received.ToArray();
                }
                Console.WriteLine(Describe(data, folder, count));
            }
        }

        static string Describe(byte[] data, string folder, int count)
        {
            if (data.Length == 0) return "empty connection";
            if (Encoding.UTF8.GetString(data) == "Hello\r\n") return "connection test: Hello";
            // Commands are 256 bytes: byte 0 the command, byte 1 the target, byte 2 the value, the rest zero.
            if (data.Length == 256 && data.Skip(3).All(b => b == 0))
            {
                switch (data[0])
                {
                    case 1: return "command camera " + (data[1] == 1 ? "on" : data[1] == 0 ? "off" : "? " + data[1]);
                    case 2: return "command change slide " + data[1];
                    case 3: return "command parameter " + data[1] + " value " + data[2];
                    case 4: return "command number " + data[1] + " value " + data[2];
                }
            }
            string path = Path.Combine(folder, "received" + count + ".bin");
            File.WriteAllBytes(path, data);
            return "file " + data.Length + " bytes: " + BitConverter.ToString(data, 0, Math.Min(16, data.Length)) + " saved as " + path;
        }
    }
}
