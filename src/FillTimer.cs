using UnityEngine;

// A seat's turn countdown: the sprite empties as the turn runs out, then onEnd is called.
public class FillTimer : CountdownTimer
{
    public UISprite sprFill;

    private int total;
    private EndCallback onEnd;

    // total steps of interval seconds each make a full turn.
    public void setup(float interval, int total)
    {
        setup(interval, total, null);
    }

    public void setup(float interval, int total, EndCallback onEnd)
    {
        this.interval = interval;
        this.total = total;
        this.onEnd = onEnd;
    }

    // Starts with start steps left (start == total for a fresh turn).
    public void startTimer(int start)
    {
        remain = start * interval;
        running = total > 0;
        show();
    }

    public void stopTimer()
    {
        running = false;
        gameObject.SetActive(false);
    }

    protected override void show()
    {
        if (total > 0)
            sprFill.fillAmount = remain / (total * interval);
    }

    protected override void finished()
    {
        if (onEnd != null)
            onEnd();
    }
}
