/// <summary>
/// Store kinds: Invalid is 0, so the listed stores run from 1 to 6.
/// </summary>
public enum eStoreType {
	Invalid = 0,
	AppStore,
	TStore,
	OllehMarket,
	OZStore,
	Google,
	Amazon
}
