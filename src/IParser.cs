using ProxyFinderLib.parsers;
/// <summary>
/// A proxy source that reports found proxies and its own completion through the registered
/// delegates.
/// </summary>
internal interface IParser { void OnParsingFinishedEvent(ParsingFinishedDelegate p0); void UnOnParsingFinishedEvent(ParsingFinishedDelegate p0); void OnNewProxyFoundEvent(NewProxyFoundDelegate p0); void UnOnNewProxyFoundEvent(NewProxyFoundDelegate p0); void StartParsing(); void AbortParsing(); }
