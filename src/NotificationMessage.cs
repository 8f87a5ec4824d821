/*
 * Notification shown directly or on a schedule, with an optional display time and defaults of 8
 * for display duration, 600 repeats and 10 for repeat duration.
 */
using System;

public class NotificationMessage
{
    public enum MessageType : byte
    {
        DIRECT = 0, SCHEDULE
    }

    public string Message;
    public NotificationMessage.MessageType Type;
    public DateTime? DisplayTime;
    public int DisplayDuration = 8;
    public int RepeatTimes = 600;
    public int RepeatDuration = 10;

    public NotificationMessage()
    {
    }

    /// <summary>
    /// Copies every field of notify, which must not be null.
    /// </summary>
    public NotificationMessage(NotificationMessage notify)
    {
        this.Message = notify.Message;
        this.Type = notify.Type;
        this.DisplayTime = notify.DisplayTime;
        this.DisplayDuration = notify.DisplayDuration;
        this.RepeatTimes = notify.RepeatTimes;
        this.RepeatDuration = notify.RepeatDuration;
    }

    public string  TAG()
    {
        return "NOTIFICATION";
    }
}
