using System;

namespace Utility
{
    /// <summary>
    /// Where the instrument keeps its files. Each form sets iniPathInstrument in its constructor.
    /// </summary>
    public static class ApplicationSettings
    {
        public static string dataFilePath = AppDomain.CurrentDomain.BaseDirectory;
        public static string iniPathInstrument;
    }

    /// <summary>
    /// The settings a host panel hands over on the command line, with the stand-alone defaults.
    /// </summary>
    public static class InstrumentSettings
    {
        public static string panelName = "";
        public static int instrumentNumber = 1;
        public static string interfaceIPAddress = "127.0.0.1";
        public static int interfacePortNumber = 49100;
        public static bool lockInstrument = false;
        public static bool showBezel = true;
        public static string instrumentLighting = "";
        public static bool enableNightMode = false;
        public static int valueReadInterval = 100;
        public static int defaultStepping = 10;
        public static bool instrumentLicensed = false;
    }

    public static class StartUp
    {
        /// <summary>
        /// args[0] is the program; args[1..11] are the host panel's settings in a fixed order.
        /// </summary>
        public static void parseCommandLine(string[] args)
        {
            InstrumentSettings.panelName = args[1];
            InstrumentSettings.instrumentNumber = int.Parse(args[2]);
            InstrumentSettings.interfaceIPAddress = args[3];
            InstrumentSettings.interfacePortNumber = int.Parse(args[4]);
            ApplicationSettings.dataFilePath = args[5];
            InstrumentSettings.lockInstrument = bool.Parse(args[6]);
            InstrumentSettings.showBezel = bool.Parse(args[7]);
            InstrumentSettings.instrumentLighting = args[8];
            InstrumentSettings.enableNightMode = bool.Parse(args[9]);
            InstrumentSettings.valueReadInterval = int.Parse(args[10]);
            InstrumentSettings.defaultStepping = int.Parse(args[11]);
        }
    }

    public static class Conv
    {
        public static double MPStoKNOTS(double metresPerSecond)
        {
            return metresPerSecond * 3600.0 / 1852.0;
        }
    }
}
