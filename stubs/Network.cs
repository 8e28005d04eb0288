// Stand-in for Unity's Application.internetReachability, read from this machine's network
// interfaces, and for its WWW class: a real asynchronous HTTP GET.
using System;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Any interface up besides loopback counts as a local network.</summary>
        public static NetworkReachability internetReachability =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkReachability.ReachableViaLocalAreaNetwork
                : NetworkReachability.NotReachable;
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> request;

        public WWW (string url)
        {
            request = Get(url);
        }

        public bool isDone => request.IsCompleted;

        /// <summary>Empty on success, the failure's message otherwise.</summary>
        public string error => isDone ? request.Result : null;

        /// <summary>Nothing is held once the request ends: the client is shared.</summary>
        public void Dispose () { }

        static async Task<string> Get (string url)
        {
            try
            {
                using var response = await client.GetAsync(url);
                return response.IsSuccessStatusCode ? "" : $"{(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
