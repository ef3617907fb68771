// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): initialisation only.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public enum DebugLevel { Debug }

        public static DebugLevel debugLevel { get; set; }
        public static bool isInitialized { get; private set; }
        public static bool isSupported { get { return true; } }
        public static bool allowPrecache { get; set; }

        /// <summary>
        /// Marks the SDK initialised at once; Unity Ads initialises asynchronously, so its
        /// isInitialized turns true only later.
        /// </summary>
        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
            UnityEngine.Debug.Log("UNITY ADS: initialized with game id " + appId + " (test mode " + testMode + ")");
        }
    }
}
