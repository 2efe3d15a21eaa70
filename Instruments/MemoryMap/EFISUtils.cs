namespace MemoryMap
{
    public static class EFISUtils
    {
        /// <summary>
        /// A first read of the maps that the EHSI opened, so data holds the simulator's values
        /// before the first read tick.
        /// </summary>
        public static void initialize()
        {
            FlightData.read();
            HSIData.read();
            NavigationData.read();
            GPSData.read();
            AutoPilotData.read();
            MiscData.read();
            AcfSystemsData.read();
            ButtonData.read();
        }
    }
}
