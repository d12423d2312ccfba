/*
 * Downloads the web page whose address is in the application settings on a background thread and
 * reports every IPv4 host:port in its text to the new-proxy handlers. Run looks up the address,
 * calls the overridable Parse and always raises the finished handlers afterwards.
 */
using System.Configuration;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
namespace ProxyFinderLib.parsers
{
    /// <summary>
    /// Reads the page in the setting named after its class on a background thread and reports
    /// every host:port on it; ParsingFinished is raised once, however the work ends.
    /// </summary>
    internal class ProxyListFetcher : IParser
    {
        private ParsingFinishedDelegate parsingFinished; private NewProxyFoundDelegate newProxyFound; private Thread thread;
        public void OnParsingFinishedEvent(ParsingFinishedDelegate handler) { parsingFinished += handler; }
        public void UnOnParsingFinishedEvent(ParsingFinishedDelegate handler) { parsingFinished -= handler; }
        public void OnNewProxyFoundEvent(NewProxyFoundDelegate handler) { newProxyFound += handler; }
        public void UnOnNewProxyFoundEvent(NewProxyFoundDelegate handler) { newProxyFound -= handler; }
        public void StartParsing() { thread = new Thread(Run); thread.IsBackground = true; thread.Start(); }
        public void AbortParsing() { if (thread != null) { thread.Abort(); } }
        private void Run()
        {
            // The setting key is the runtime type name, so each subclass reads its own setting. A
            // missing setting skips parsing, but finished is still reported.
            try { string address = ConfigurationManager.AppSettings[GetType().Name]; if (address != null) { Parse(address); } }
            catch (System.Exception) { }
            finally { parsingFinished(); }
        }
        protected virtual void Parse(string address) { ReadPage(address); }
        protected int ReadPage(string address)
        {
            MatchCollection proxies = Regex.Matches(new WebClient().DownloadString(address), @"\b(\d{1,3}(?:\.\d{1,3}){3}):(\d{1,5})\b");
            foreach (Match proxy in proxies) { newProxyFound(proxy.Groups[1].Value, int.Parse(proxy.Groups[2].Value)); }
            return proxies.Count;
        }
    }
}
