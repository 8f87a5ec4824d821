/// <summary>
/// Currency kinds: None is 0, Gold 1, Zen 2, Unknown explicitly -1.
/// </summary>
public enum TypeMoney {
	None,
	Gold,
	Zen,
	Unknown = -1,
};
