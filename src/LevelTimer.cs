/*
 * Shows a minutes:seconds:hundredths stopwatch. It starts on the first key press and stops
 * advancing while paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimer : MonoBehaviour {
    public Text timerText;
    private float timer;
    public float setne;
    public float seconds;
    public float minutes;
    bool started;
    public bool paused;

    void Update()
    {
        if (!started)
        {
            if (Input.anyKey)
            {
                started = true;
            }
        }
        else
        {
            if (!paused)
            {
                CountTime();
            }
        }

        timerText.text = minutes + ":" + seconds + ":" + setne;
    }

    void CountTime()
    {
        timer += Time.deltaTime;
        // Hundredths of the current second. timer restarts at each full second, e.g. timer 0.996
        // rounds to 100, which adds one second and zeroes timer. The text has no padding, like
        // "1:5:42".
        setne = Mathf.Round(timer * 100);
        if (setne >= 100)
        {
            seconds++;
            timer = 0;
        }
        if (seconds == 60)
        {
            minutes++;
            seconds = 0;
        }
    }
}
