// Stand-in for the flight simulator's interface, a host program that is not rebuilt here.
//   set Map.Field=value ...   writes those fields into the shared-memory maps through the
//                             project's own MemoryMap code and prints each map it wrote.
//   listen [port]             prints every UDP datagram that arrives on the interface port
//                             (default: InstrumentSettings.interfacePortNumber) and the port
//                             above it, one line each, until it is stopped.
// It applies no command and answers nothing by itself.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using MemoryMap;
using Utility;

internal static class Program
{
    private const BindingFlags Statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    private static int Main(string[] args)
    {
        if (args.Length > 1 && args[0] == "set")
        {
            foreach (string assignment in args.Skip(1))
            {
                Set(assignment);
            }
            return 0;
        }
        if (args.Length > 0 && args[0] == "listen")
        {
            int port = args.Length > 1 ? int.Parse(args[1]) : InstrumentSettings.interfacePortNumber;
            new Thread(() => Listen(port + 1)).Start();
            Listen(port);
            return 0;
        }
        Console.Error.WriteLine("usage: SimulatorStandIn.exe set Map.Field=value ... | listen [port]");
        return 2;
    }

    private static void Set(string assignment)
    {
        string[] parts = assignment.Split(new[] { '.', '=' }, 3);
        Type map = typeof(RadioData).Assembly.GetType("MemoryMap." + parts[0], true);
        map.GetMethod("openOrCreate", Statics).Invoke(null, null);
        map.GetMethod("initialize", Statics).Invoke(null, null);
        map.GetMethod("read", Statics).Invoke(null, null);
        FieldInfo dataField = map.GetField("data", Statics);
        object data = dataField.GetValue(null);
        FieldInfo field = data.GetType().GetField(parts[1]);
        field.SetValue(data, field.FieldType == typeof(string) ? (object)parts[2] : double.Parse(parts[2], CultureInfo.InvariantCulture));
        dataField.SetValue(null, data);
        map.GetMethod("write", Statics).Invoke(null, null);
        Console.WriteLine(parts[0] + ": " + string.Join(" ", data.GetType().GetFields().Select(f => f.Name + "=" + f.GetValue(data))));
    }

    private static void Listen(int port)
    {
        UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        IPEndPoint from = null;
        while (true)
        {
            byte[] datagram = client.Receive(ref from);
            Console.WriteLine(port + ": " + Encoding.ASCII.GetString(datagram));
        }
    }
}
