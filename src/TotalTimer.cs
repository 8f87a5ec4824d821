using UnityEngine;

// A Co Tuong player's game clock: the time left for the whole game, as m:ss, running only on that
// player's turn.
public class TotalTimer : CountdownTimer
{
    public UILabel lblTime;
    // The clock's look for the local player and for the opponent.
    public GameObject MineTimer;
    public GameObject OtherTimer;

    // side 0: the local player's clock, 1: the opponent's.
    public void initObjectTimer(int side)
    {
        MineTimer.SetActive(side == 0);
        OtherTimer.SetActive(side == 1);
    }

    // seconds steps of interval seconds each are left.
    public void setup(int interval, int seconds)
    {
        this.interval = interval;
        remain = seconds * interval;
        show();
    }

    public void startTimer()
    {
        running = true;
    }

    public void stopTimer()
    {
        running = false;
    }

    protected override void show()
    {
        int seconds = (int)System.Math.Ceiling(remain / interval);
        lblTime.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
    }
}
