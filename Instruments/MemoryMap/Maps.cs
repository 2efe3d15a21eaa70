/*
 * Declares the shared maps. Each sealed class pairs SharedMap with its own sequential, ANSI Data
 * struct, and that struct's marshalled layout (field order, types and fixed string sizes) fixes
 * the bytes in the map's file, so every process that opens a map must use the same struct.
 * ButtonData alone adds methods: one reads the map, and the other writes an empty name back so
 * that a press is taken once.
 */
using System.Runtime.InteropServices;

namespace MemoryMap
{
    public sealed class AcfSystemsData : SharedMap<AcfSystemsData.Data>
    {
        /// <summary>
        /// With sequential layout these three doubles sit at offsets 0, 8 and 16, 24 bytes in all;
        /// adding or reordering a field moves the offsets that other readers of this map expect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            public double AvionicsPowerOn;
            public double Battery1PowerOn;
            public double Battery2PowerOn;
        }
    }

    public sealed class EnviroData : SharedMap<EnviroData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            /// <summary>
            /// The whole map is this one 8-byte double.
            /// </summary>
            public double IsDark;
        }
    }

    public sealed class RadioData : SharedMap<RadioData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            /// <summary>
            /// Eight doubles in this order, 64 bytes in all.
            /// </summary>
            public double ADF1;
            public double ADF1STBY;
            public double ADF2;
            public double ADF2STBY;
            public double XPNDR;
            public double XPMODE;
            public double XIDNT;
            public double XLIGHT;
        }
    }

    public sealed class ButtonData : SharedMap<ButtonData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            /// <summary>
            /// ByValTStr with SizeConst 64 marshals a fixed 64-byte ANSI buffer that holds at most
            /// 63 characters and a terminator, so a longer name is cut.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ButtonPressed;
        }

        /// <summary>
        /// Reads the name of the pressed panel button into data.ButtonPressed.
        /// </summary>
        public static void getButtonPress()
        {
            // read copies the whole map into data, but the name stays in the map, so every later
            // read returns it again until removeButtonPress empties it.
            read();
        }

        /// <summary>
        /// Clears the press in the map and in data, so that it is handled once.
        /// </summary>
        public static void removeButtonPress()
        {
            // data is changed first because write marshals all of data into the map, so a later
            // read by any process sharing it finds an empty name.
            data.ButtonPressed = "";
            write();
        }
    }

    public sealed class MiscData : SharedMap<MiscData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string Simulator;
        }
    }

    public sealed class FlightData : SharedMap<FlightData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            public double VacuumHeadingPilot;
            public double VacuumHeadingCopilot;
            public double ElectricHeadingPilot;
            public double ElectricHeadingCopilot;
            public double AHARSHeadingPilot;
            public double AHARSHeadingCopilot;
            public double GroundSpeed;
        }
    }

    public sealed class HSIData : SharedMap<HSIData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            /// <summary>
            /// Fourteen doubles, pilot and copilot alternating, 112 bytes in this order.
            /// </summary>
            public double CRSPilot;
            public double CRSCopilot;
            public double HDEFPilot;
            public double HDEFCopilot;
            public double TFPilot;
            public double TFCopilot;
            public double SRCPilot;
            public double SRCCopilot;
            public double DMEPilot;
            public double DMECopilot;
            public double SPDPilot;
            public double SPDCopilot;
            public double DISPilot;
            public double DISCopilot;
        }
    }

    public sealed class NavigationData : SharedMap<NavigationData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            public double ADF1Bearing;
            /// <summary>
            /// After the 8-byte double, the two 64-byte buffers follow at offsets 8 and 72, which
            /// makes a 136-byte struct.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string N1ID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string N2ID;
        }
    }

    public sealed class GPSData : SharedMap<GPSData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string NAVID;
        }
    }

    public sealed class AutoPilotData : SharedMap<AutoPilotData.Data>
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct Data
        {
            public double HeadingSelectedPilot;
            public double HeadingSelectedCopilot;
        }
    }
}
