// The ServerZero host's part, and no more: listens on localhost:3578, where the option's business
// classes connect back, and prints the Client_Info line each client sends (it sends no requests);
// runs one option of BlackListsNET unattended through CLS_Execute.ExecuteOption and prints the
// Response it returns.
// Usage: mono ServerZeroHost.exe "USER PASS OPTION p1 p2 ..." [settings folder]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BlackListsNETCore;
using LORVAVEX.PROCNASA.BusinessLayer;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine("usage: ServerZeroHost \"USER PASS OPTION p1 p2 ...\" [settings folder]");
            return 2;
        }
        string folder = args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory;
        var listener = new TcpListener(IPAddress.Loopback, 3578);
        var clients = new List<TcpClient>();
        listener.Start();
        var host = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    clients.Add(client);
                    Console.WriteLine("Client: " + new StreamReader(client.GetStream()).ReadLine());
                }
            }
            catch (Exception)
            {
                // Stop below ends the wait for the next client.
            }
        });
        host.Start();
        var response = (CLS_ServerZeroClient.Response)new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), args[0], folder);
        listener.Stop();
        host.Join();
        clients.ForEach(c => c.Close());
        Console.WriteLine("OK: " + response.OK);
        Console.WriteLine("Description: " + response.Description);
        Console.WriteLine("Data: " + response.Data);
        return response.OK ? 0 : 1;
    }
}
