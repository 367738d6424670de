namespace DriverLayer
{
    enum LogType { Info, Error }

    class ModuleManager
    {
        /// <summary>
        /// Logging comes up first so later modules can log during startup.
        /// </summary>
        public static void Start()
        {
            Log.Start();
            FlashInterface.Start();
            BitbrickEnumeration.Start();
            BitbrickInterface.Start();
        }

        /// <summary>
        /// Shuts down in reverse of Start.
        /// </summary>
        public static void Stop()
        {
            BitbrickInterface.Stop();
            BitbrickEnumeration.Stop();
            FlashInterface.Stop();
            Log.Stop();
        }
    }
}
