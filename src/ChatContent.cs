/*
 * Data for one chat message, parsed from JSON by WindowChatAll.
 */
using System;

public class ChatContent
{
    public string UserId { get;set;}

    public string UserName { get; set;}

    public string Content { get; set;}

    public DateTime Date { get; set;}
}
