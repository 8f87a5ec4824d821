// Called with the text of the quick-chat line the player picked.
public delegate void QuickChat(string text);
