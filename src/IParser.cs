/*
 * Contract for a proxy source: found-proxy and finished handlers are added or removed, and parsing
 * started or aborted.
 */
using ProxyFinderLib.parsers;
internal interface IParser { void OnParsingFinishedEvent(ParsingFinishedDelegate handler); void UnOnParsingFinishedEvent(ParsingFinishedDelegate handler); void OnNewProxyFoundEvent(NewProxyFoundDelegate handler); void UnOnNewProxyFoundEvent(NewProxyFoundDelegate handler); void StartParsing(); void AbortParsing(); }
