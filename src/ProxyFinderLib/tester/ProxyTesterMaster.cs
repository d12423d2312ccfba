/*
 * Tests proxies on background threads, one thread per proxy, and reports working proxies to
 * Windows Forms controls. StartNewTestingThread lists each thread under syncRoot and passes it a
 * dictionary of arguments. The thread procedure runs the test and then removes its own entry, so
 * ActiveThreads counts tests still running. A passing proxy is geolocated, and then its details
 * and a progress tick are posted to the two controls. Abort stops every listed thread and replaces
 * the list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace ProxyFinderLib.tester
{
    public class ProxyTesterMaster
    {
        private List<Thread> threads;
        private ContainerControl backgroundWorker; private ContainerControl sender; private System.Delegate onProxyFound; private System.Delegate onProgress;
        private object syncRoot = new object();
        public ProxyTesterMaster(ContainerControl backgrounWorker, ContainerControl sender, System.Delegate onProxyFound, System.Delegate onProgress) { this.backgroundWorker = backgrounWorker; this.sender = sender; this.onProxyFound = onProxyFound; this.onProgress = onProgress; threads = new List<Thread>(); }
        public int ActiveThreads { get { lock (syncRoot) { return threads.Count; } } }
        public void Abort()
        {
            lock (syncRoot)
            {
                // An exception from one Abort is swallowed, so the remaining threads are still
                // aborted.
                foreach (Thread thread in threads) { try { thread.Abort(); } catch (System.Exception) { } }
                // A thread that is still exiting later calls RemoveThread on the new list; it is
                // not found there, so nothing is removed.
                threads = new List<Thread>();
            }
        }
        public void StartNewTestingThread(XProxy proxy)
        {
            lock (syncRoot)
            {
                Thread thread = new Thread(TestingThreadProc);
                thread.IsBackground = true;
                // The thread is listed under the lock before it starts, so it cannot try to remove
                // itself before it has been added.
                threads.Add(thread);

                // The thread start takes a single object, so the master, the thread and the proxy
                // are packed under named keys that TestingThreadProc reads back.
                Dictionary<string, object> arguments = new Dictionary<string, object>();
                arguments["thiz"] = this;
                arguments["thread"] = thread;
                arguments["proxy"] = proxy;
                thread.Start(arguments);
            }
        }
        private void RemoveThread(Thread thread) { lock (syncRoot) { threads.Remove(thread); } }
        private static void TestingThreadProc(object state)
        {
            Dictionary<string, object> arguments = (Dictionary<string, object>)state;
            ProxyTesterMaster master = (ProxyTesterMaster)arguments["thiz"];
            Thread thread = (Thread)arguments["thread"];
            // Exceptions from the test are swallowed, so RemoveThread still runs and ActiveThreads
            // goes down.
            try { master.TestProxy((XProxy)arguments["proxy"]); } catch (System.Exception) { }
            master.RemoveThread(thread);
        }
        private void TestProxy(XProxy proxy)
        {
            ProxyChecker checker = new ProxyChecker(proxy);
            // BeginInvoke posts without waiting. The argument order must match onProxyFound's
            // parameters: host, port, header match, latency, country code and country name.
            // Progress is posted only for proxies that pass.
            if (checker.Test()) { GeoLocator locator = new GeoLocator(StringDecryptor.GetString(-602172774)); string countryCode = locator.LookupCode(proxy.Host); string countryName = locator.GetCountryNameByCode(countryCode); sender.BeginInvoke(onProxyFound, proxy.Host, proxy.Port, checker.IsHeaderMatched(), checker.GetLatency(), countryCode, countryName); backgroundWorker.BeginInvoke(onProgress); }
        }
    }
}
