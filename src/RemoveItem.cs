// Called by a mail row to drop the mail of that friend from the list it sits in.
public delegate void RemoveItem(int friendId);
