using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A custom yield instruction. Unity calls MoveNext once per frame and resumes the coroutine when
/// it returns false.
/// </summary>
public class WaitForUnscaledTime : IEnumerator
{
    private float timeToWait;
    private float timer = 0f;

    public WaitForUnscaledTime(float time)
    {
        timeToWait = time;
    }

    // The current iterator value
    public object Current
    {
        get
        {
            return null;
        }
    }

    // Called to retrieve next value in the iterator
    // Has a default value of true so that the coroutine runs
    // the first time.
    public bool MoveNext()
    {
        // With <= and a timer starting at 0, a zero wait still takes one frame. The total can
        // overshoot by up to one frame.
        if (timer <= timeToWait)
        {
            // Unscaled time keeps counting while Time.timeScale is 0.
            timer += Time.unscaledDeltaTime;
            return true;
        }
        else
        {
            return false;
        }
    }

    // Reset the iterator.  Not used generally.
    public void Reset() { }
}
