/*
 * Finds proxies from every source, starts a test for each one as the parser reports it, and prints
 * those the tester reports as working. Reading the form's Handle creates its window before the
 * tester is given the form, and Main pumps window messages until no thread is left.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using ProxyFinderLib;
using ProxyFinderLib.parsers;
using ProxyFinderLib.tester;

// The caller's part: finds proxies, tests each one found and prints those that work.
static class Program
{
    static void Main()
    {
        Form form = new Form(); IntPtr handle = form.Handle; int progress = 0;
        ProxyTesterMaster tester = new ProxyTesterMaster(form, form, new Action<string, int, bool, long, string, string>((host, port, headerMatched, latency, countryCode, countryName) =>
            Console.WriteLine("working {0}:{1}, header matched: {2}, {3} ms, {4} {5}", host, port, headerMatched, latency, countryCode, countryName)), new Action(() => progress++));
        ProxyParserMaster parser = new ProxyParserMaster();
        parser.StartParsing((host, port) => { Console.WriteLine("found {0}:{1}", host, port); tester.StartNewTestingThread(new XProxy(host, port)); });
        // Both counts are checked on each pass, because tests keep starting while parsing is still
        // active.
        while (parser.ActiveParsingThreads > 0 || tester.ActiveThreads > 0) { Application.DoEvents(); Thread.Sleep(50); }
        Application.DoEvents();
        Console.WriteLine("{0} working proxies", progress);
    }
}
