/*
 * Reports whether the device is connected, using the Connectivity plugin's shared instance.
 */
namespace BizBillingApp.JsonModel
{ 
    class NetworkCheck
    {
        public static bool IsInternet()
        {
            if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                return true;
            }
            return false;
        }
    }
}
