namespace Common.Store
{
    /// <summary>
    /// Makes the platform's store for the store manager: Google Play on Android, else the test
    /// store (StoreManagerAndroid.Create), and starts it.
    /// </summary>
    public static class StoreIntegrationFactory
    {
        public static StoreIntegration GetStoreIntegration(StoreManager manager)
        {
            StoreIntegrationBase integration = StoreManagerAndroid.Create();
            integration.Manager = manager;
            integration.Initialize();
            return integration;
        }
    }
}
