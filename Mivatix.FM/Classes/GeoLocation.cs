using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Mivatix.FM.Classes
{
    /// <summary>
    /// Event arguments carrying a message text.
    /// </summary>
    public class MsgEventArgs : EventArgs
    {
        public MsgEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    /// <summary>
    /// Asks a reverse-geocoding service (Google's geocoding API by default, or the one that the
    /// application setting "GeocodingService" names) for the address at a point.
    /// </summary>
    public class GeoLocation
    {
        private const string DEFAULT_SERVICE = "https://maps.googleapis.com/maps/api/geocode/json";

        public delegate void MessageEventHandler(object sender, MsgEventArgs e);

        /// <summary>
        /// Raised with the address, or with the failure, on the thread that asked for it.
        /// </summary>
        public event MessageEventHandler GoogleAddressReceived;

        public static string ServiceUrl
        {
            get { return ConfigurationManager.AppSettings["GeocodingService"] ?? DEFAULT_SERVICE; }
        }

        public void GetGeoLocation(double latitude, double longitude)
        {
            // A new client per request, disposed in its own completion handler, so overlapping
            // requests never share one client.
            WebClient client = new WebClient();
            client.Encoding = System.Text.Encoding.UTF8;
            client.DownloadStringCompleted += (sender, e) =>
            {
                client.Dispose();
                string failure = Controller.GetResourceString("msgError") + ": ";
                string address;
                try
                {
                    // Result throws with the download's error when there is one
                    JObject answer = JObject.Parse(e.Result);
                    string status = (string)answer["status"];
                    // Any status other than OK, such as an answer with no results, is reported as
                    // the error prefix plus the status text.
                    address = status == "OK" ? (string)answer["results"][0]["formatted_address"] : failure + status;
                }
                catch (Exception ex)
                {
                    // Result wraps a download error in a TargetInvocationException, so the inner
                    // message is the one passed on.
                    address = failure + (ex.InnerException ?? ex).Message;
                }
                if (GoogleAddressReceived != null)
                    GoogleAddressReceived(this, new MsgEventArgs(address));
            };
            // Invariant culture keeps the decimal point: 52.1 and 5.3 give latlng=52.1,5.3, never
            // 52,1,5,3.
            client.DownloadStringAsync(new Uri(string.Format(CultureInfo.InvariantCulture, "{0}?latlng={1},{2}", ServiceUrl, latitude, longitude)));
        }
    }
}
