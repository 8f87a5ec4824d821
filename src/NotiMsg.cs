/// <summary>
/// Holds one notification's text along with two countdowns that advance only by the deltas callers
/// pass in. timeCount starts at Time, goes down through SpendTime and is reset by Revive.
/// repeatCount starts at the optional wait, goes down through WaitForRepeat and is reset to
/// RepeatInterval by SetRepeatTime. Each countdown counts as expired at or below zero.
/// </summary>
public class NotiMsg {
	public string Message;
    public float Time;
    public int Repeat;
    public int RepeatInterval;

    private float timeCount;
    private float repeatCount;

    public NotiMsg(string msg, float time, int repeat, int repeatInterval, float wait = 0) {
        this.Message = msg;
        this.Time = time;
        this.Repeat = repeat;
        this.RepeatInterval = repeatInterval;
        this.timeCount = time;
        this.repeatCount = wait;

    }

    public void SpendTime(float delta) {
        this.timeCount -= delta;
    }

    public bool IsTimeOut() {
        return this.timeCount <= 0;
    }

    public void Revive() {
        this.timeCount = this.Time;
    }

    public void WaitForRepeat(float delta) {
        this.repeatCount -= delta;
    }

    public bool IsRepeatTimeOut() {
        return this.repeatCount <= 0;
    }

    public void SetRepeatTime() {
        this.repeatCount = this.RepeatInterval;
    }
}
