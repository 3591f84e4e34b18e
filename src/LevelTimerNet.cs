/*
 * Counts level time while paused is false and writes it to timerText as
 * minutes:seconds:hundredths; the static instance lets other code pause it and read the fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimerNet : MonoBehaviour {
	public static LevelTimerNet instance;
	public Text timerText;
	private float timer;
	[HideInInspector] public float setne;
	[HideInInspector] public float seconds;
	[HideInInspector] public float minutes;
	public bool paused = true;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		print("instance");
	}
	void Update(){
		if(!paused){
			CountTime();
		}
	}
	
	void CountTime()
	{
		// setne is the rounded hundredths of the current second; when it reaches 100 a second is
		// added and timer restarts at 0, dropping any time past that frame. Example: timer 0.996
		// rounds to 100 and adds a second.
		timer += Time.deltaTime;
		setne = (Mathf.Round(timer*100));
		if (setne >= 100)
		{
			seconds += 1;
			timer = 0;
		}
		
		if (seconds == 60)
		{
			minutes += 1;	
			seconds = 0;
			
		}
		
		timerText.text = minutes + ":" + seconds + ":" + setne ;
	}
}
