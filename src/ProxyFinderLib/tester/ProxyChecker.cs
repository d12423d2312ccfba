/*
 * Tests one proxy by requesting the configured check page through it, with a ten-second timeout.
 * It records whether the status was OK and how long the exchange took. IsHeaderMatched and
 * GetLatency only return what Test stored, so Test must run first.
 */
using System.Configuration;
using System.Diagnostics;
using System.Net;
namespace ProxyFinderLib.tester
{
    /// <summary>
    /// Fetches the page in the setting CheckUrl through a proxy; the test passes on any HTTP answer.
    /// </summary>
    internal class ProxyChecker
    {
        private XProxy proxy; private bool headerMatched; private long latency;
        public ProxyChecker(XProxy proxy) { this.proxy = proxy; }
        public bool Test()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ConfigurationManager.AppSettings["CheckUrl"]);
            request.Proxy = new WebProxy(proxy.Host, proxy.Port); request.Timeout = 10000;
            Stopwatch watch = Stopwatch.StartNew();
            // A status other than OK arrives as a WebException that carries a response. It still
            // passes, with headerMatched left false.
            try { using (HttpWebResponse response = (HttpWebResponse)request.GetResponse()) { headerMatched = response.StatusCode == HttpStatusCode.OK; } }
            catch (WebException e) { if (e.Response == null) { return false; } e.Response.Close(); }
            // Latency is taken only when a response came back. A timeout or a refused connection
            // returns false before this line.
            latency = watch.ElapsedMilliseconds;
            return true;
        }
        public bool IsHeaderMatched() { return headerMatched; }
        public long GetLatency() { return latency; }
    }
}
