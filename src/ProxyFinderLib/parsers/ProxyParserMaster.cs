/*
 * Starts ten fixed proxy sources and counts how many have not yet reported finishing. StartParsing
 * first resets each source's handlers, then subscribes the counter decrement and the caller's
 * delegate, and then starts the source. AbortParsing tells every source to stop.
 * ActiveParsingThreads drops by one per finish event, so callers can poll it for zero.
 */
using System.Collections.Generic;
namespace ProxyFinderLib.parsers
{
    public delegate void ParsingFinishedDelegate();
    public delegate void NewProxyFoundDelegate(string host, int port);
    public class ProxyParserMaster
    {
        private List<IParser> parsers; private int activeParsingThreads; private NewProxyFoundDelegate proxyFound;
        public ProxyParserMaster()
        {
            SetActiveParsingThreads(0); parsers = new List<IParser>(); parsers.Add(new PagedProxyFetcher()); parsers.Add(new ProxyListFetcher()); parsers.Add(new ProxySourceParser3()); parsers.Add(new ProxySourceParser4()); parsers.Add(new ProxySourceParser5()); parsers.Add(new ProxySourceParser6()); parsers.Add(new ProxySourceParser7()); parsers.Add(new ProxySourceParser8()); parsers.Add(new ProxySourceParser9()); parsers.Add(new ProxySourceParser10());
        }
        /// <summary>
        /// Static, so one lock is shared by every ProxyParserMaster instance.
        /// </summary>
        private static object lockObject = new object();
        public int ActiveParsingThreads { get { return activeParsingThreads; } }
        private void SetActiveParsingThreads(int count) { activeParsingThreads = count; }
        private void OnParserFinished()
        {
            lock (lockObject)
            {
                // The decrement is a read-modify-write, so the lock keeps finish events that
                // arrive together from losing a count.
                SetActiveParsingThreads(ActiveParsingThreads - 1);
            }
        }
        private void OnProxyFound(string host, int port) { }
        public void StartParsing(NewProxyFoundDelegate proxyFoundDelegate)
        {
            // The counter is set before any source starts, so a source that finishes at once still
            // counts down from the full total, e.g. ten down to nine.
            SetActiveParsingThreads(parsers.Count);
            foreach (IParser parser in parsers)
            {
                // Removing before adding keeps repeated StartParsing calls from registering
                // handlers twice; proxyFound still holds the previous call's delegate here.
                parser.UnOnParsingFinishedEvent(OnParserFinished); parser.UnOnNewProxyFoundEvent(OnProxyFound); parser.UnOnNewProxyFoundEvent(proxyFound);
                parser.OnParsingFinishedEvent(OnParserFinished);
                parser.OnNewProxyFoundEvent(OnProxyFound);
                parser.OnNewProxyFoundEvent(proxyFoundDelegate);
                parser.StartParsing();
            }
            // Stored only after the loop, so the next call can unsubscribe it.
            proxyFound = proxyFoundDelegate;
        }
        public void AbortParsing() { foreach (IParser parser in parsers) { parser.AbortParsing(); } }
    }
}
