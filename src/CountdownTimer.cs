using UnityEngine;

// A countdown on the game clock: remain seconds run down while running; show draws it, finished
// runs once it reaches zero. FillTimer and TotalTimer are its two looks.
public abstract class CountdownTimer : MonoBehaviour
{
    protected float interval = 1f;
    protected float remain;
    protected bool running;

    void Update()
    {
        if (!running)
            return;
        remain = System.Math.Max(0f, remain - Time.deltaTime);
        running = remain > 0;
        show();
        if (!running)
            finished();
    }

    protected abstract void show();

    protected virtual void finished()
    {
    }
}
