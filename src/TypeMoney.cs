public enum TypeMoney {
	None,
	Gold,
	Zen,
};
