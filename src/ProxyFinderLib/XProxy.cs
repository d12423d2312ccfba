/*
 * Holds one proxy endpoint as a settable host and port; ProxyTesterMaster passes these to its
 * testing threads.
 */
namespace ProxyFinderLib
{
    public class XProxy
    {
        private string host;
        private int port;
        public XProxy(string host, int port) { Host = host; Port = port; }
        public string Host { get { return host; } set { host = value; } }
        public int Port { get { return port; } set { port = value; } }
    }
}
