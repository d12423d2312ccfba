namespace ProxyFinderLib.parsers
{
    /// <summary>
    /// Reads pages 1, 2, ... of its address ({0} is the page number) and stops at the first page
    /// that holds no proxy or cannot be read.
    /// </summary>
    internal class PagedProxyFetcher : ProxyListFetcher
    {
        protected override void Parse(string address) { for (int page = 1; ReadPage(string.Format(address, page)) > 0; page++) { } }
    }
}
