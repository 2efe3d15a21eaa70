using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Utility
{
    /// <summary>
    /// The one sender behind the four links: one datagram of ASCII text per call.
    /// </summary>
    internal static class UdpSender
    {
        private static readonly UdpClient client = new UdpClient();

        internal static void Send(IPEndPoint endPoint, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            client.Send(bytes, bytes.Length, endPoint);
        }
    }

    /// <summary>
    /// The transponder's commands to the simulator's interface.
    /// </summary>
    public static class InstrumentLink
    {
        public static IPAddress remoteAddress = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
        public static int remotePort = InstrumentSettings.interfacePortNumber;
        public static IPEndPoint remoteEndPoint = new IPEndPoint(remoteAddress, remotePort);

        public static void SendAcfCommand(string command)
        {
            UdpSender.Send(remoteEndPoint, command);
        }
    }

    /// <summary>
    /// The ADF's messages to the simulator's interface.
    /// </summary>
    public static class SimulatorLink
    {
        public static IPAddress address = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
        public static int port = InstrumentSettings.interfacePortNumber;
        public static IPEndPoint iPEndPoint = new IPEndPoint(address, port);

        public static void iSendSocketMessageUDP(string message)
        {
            UdpSender.Send(iPEndPoint, message);
        }
    }

    /// <summary>
    /// The EHSI's commands to the simulator's interface.
    /// </summary>
    public static class CommandSocket
    {
        public static IPAddress ipAddrCs = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
        public static int portTxCs = InstrumentSettings.interfacePortNumber;
        public static IPEndPoint endPointTxCs = new IPEndPoint(ipAddrCs, portTxCs);

        public static void sendToSituation3K(string command)
        {
            UdpSender.Send(endPointTxCs, command);
        }
    }

    /// <summary>
    /// The EHSI's status messages, on the port one above the interface port.
    /// </summary>
    public static class StatusSocket
    {
        public static IPAddress ipAddrRx = IPAddress.Parse(InstrumentSettings.interfaceIPAddress);
        public static int portRx = InstrumentSettings.interfacePortNumber + 1;
        public static IPEndPoint endPointRx = new IPEndPoint(ipAddrRx, portRx);

        public static void sendInstrumentStatus(string status)
        {
            UdpSender.Send(endPointRx, status);
        }
    }
}
