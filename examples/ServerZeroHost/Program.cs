// The ServerZero host's part, and no more: runs one option of BlackListsNET unattended through
// CLS_Execute.ExecuteOption and prints the Response it returns.
// Usage: mono ServerZeroHost.exe "USER PASS OPTION p1 p2 ..." [settings folder]
using System;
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
        var response = (CLS_ServerZeroClient.Response)new CLS_Execute().ExecuteOption(Guid.NewGuid().ToString(), args[0], folder);
        Console.WriteLine("OK: " + response.OK);
        Console.WriteLine("Description: " + response.Description);
        Console.WriteLine("Data: " + response.Data);
        return response.OK ? 0 : 1;
    }
}
