/*
 * Exercises the parser master, the tester master and the geolocator against local listeners and
 * the installed GeoIP database. WaitFor polls for up to 400 rounds of 50 ms, about 20 seconds. It
 * pumps window messages so that callbacks reaching the form's thread can run.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ProxyFinderLib;
using ProxyFinderLib.parsers;
using ProxyFinderLib.tester;
using Xunit;

// Run against the stand-ins of stubs/start, with the example's App.config.
public class Tests
{
    /// <summary>
    /// The last DoEvents runs messages queued during the final sleep before the condition is
    /// asserted.
    /// </summary>
    static void WaitFor(Func<bool> done) { for (int i = 0; i < 400 && !done(); i++) { Application.DoEvents(); Thread.Sleep(50); } Application.DoEvents(); Assert.True(done()); }

    [Fact]
    public void StartParsingBringsEverySourcesProxies()
    {
        List<int> ports = new List<int>(); ProxyParserMaster master = new ProxyParserMaster();
        master.StartParsing((host, port) => { lock (ports) { ports.Add(port); } });
        WaitFor(() => master.ActiveParsingThreads == 0);
        // A second run on the same master must also finish. Its empty callback adds nothing to
        // ports.
        master.StartParsing(delegate { }); WaitFor(() => master.ActiveParsingThreads == 0);
        // Sorting makes the check independent of the order in which threads finished.
        ports.Sort();
        Assert.Equal(new[] { 38081, 38082, 38083, 38084, 38103, 38104, 38105, 38106, 38107, 38108, 38109, 38110 }, ports);
    }

    [Fact]
    public void AbortParsingStopsEverySource()
    {
        ProxyParserMaster master = new ProxyParserMaster();
        master.StartParsing((host, port) => { });
        // Aborting right after the start passes only if every parsing thread ends within the wait.
        master.AbortParsing();
        WaitFor(() => master.ActiveParsingThreads == 0);
    }

    [Fact]
    public void TesterReportsWorkingProxiesOnlyAndAborts()
    {
        // Reading Handle creates the window before the tester is given the form.
        Form form = new Form(); IntPtr handle = form.Handle; List<string> reports = new List<string>(); int progress = 0;
        ProxyTesterMaster tester = new ProxyTesterMaster(form, form, new Action<string, int, bool, long, string, string>((host, port, headerMatched, latency, countryCode, countryName) => reports.Add(port + " " + headerMatched + " " + countryCode)), new Action(() => progress++));
        foreach (int port in new[] { 38081, 38082, 38083 }) { tester.StartNewTestingThread(new XProxy("127.0.0.1", port)); }
        WaitFor(() => tester.ActiveThreads == 0);
        reports.Sort();
        // 38083 has no report, so its test failed. 38081 answered OK and 38082 with another
        // status. Loopback has no country, hence "--".
        Assert.Equal(new[] { "38081 True --", "38082 False --" }, reports);
        // The progress callback ran once for each reported proxy.
        Assert.Equal(2, progress);
        // A proxy that never answers keeps its test waiting until Abort.
        TcpListener silent = new TcpListener(IPAddress.Loopback, 0); silent.Start();
        tester.StartNewTestingThread(new XProxy("127.0.0.1", ((IPEndPoint)silent.LocalEndpoint).Port));
        // The pause lets the test connect and then block on a listener that never replies.
        Thread.Sleep(500);
        Assert.Equal(1, tester.ActiveThreads);
        tester.Abort();
        // This is checked at once, without WaitFor, so Abort must bring the count to zero before
        // it returns.
        Assert.Equal(0, tester.ActiveThreads);
    }

    [Fact]
    public void GeoLocatorGivesCountriesAndRefusesAMissingDatabase()
    {
        GeoLocator locator = new GeoLocator(null);
        Assert.Equal("US", locator.LookupCode("8.8.8.8"));
        Assert.Equal("United States", locator.GetCountryNameByCode("US"));
        Assert.Equal("--", locator.LookupCode("127.0.0.1"));
        Assert.Throws<ArgumentException>(() => new GeoLocator("/nonexistent/GeoIP.dat"));
    }
}
