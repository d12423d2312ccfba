namespace ProxyFinderLib.parsers
{
    // More sources of the same kind: each reads the page in the setting named after its class.
    internal class ProxySourceParser3 : ProxyListFetcher { }
    internal class ProxySourceParser4 : ProxyListFetcher { }
    internal class ProxySourceParser5 : ProxyListFetcher { }
    internal class ProxySourceParser6 : ProxyListFetcher { }
    internal class ProxySourceParser7 : ProxyListFetcher { }
    internal class ProxySourceParser8 : ProxyListFetcher { }
    internal class ProxySourceParser9 : ProxyListFetcher { }
    internal class ProxySourceParser10 : ProxyListFetcher { }
}
