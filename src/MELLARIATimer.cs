/*
 * Measures elapsed game time against an interval, reporting completion and a clamped 0-to-1
 * progress; the start time can be backdated to resume partway.
 */
using UnityEngine;

[System.Serializable]
public class MELLARIATimer {
	private float StartTime;
	public float TimerInterval;
    //optional autorestart
    public bool AutoRestart;
	
	public MELLARIATimer(float TimerInterval, bool AutoRestart)
	{
		this.TimerInterval = TimerInterval;
		this.AutoRestart	= AutoRestart;
		Restart ();
	}
	
	//autorestart is true by default
	public MELLARIATimer(float TimerInterval)
	{
		this.TimerInterval = TimerInterval;
		this.AutoRestart	= true;
		Restart ();
	}
	
	public bool IsDone()
	{
		// The test is strictly greater, so right after SetDone this is still false in the same
		// frame. With AutoRestart it returns true once, then restarts.
		if(Time.time > StartTime + TimerInterval)
		{
			if(AutoRestart == true)
			{
				Restart ();
			}
		
			return true;
		}
		
		return false;
	}
	
	public void Restart()
	{
		StartTime = Time.time;
	}
	
	public void Restart(float percent)
	{
		// Backdates the start so PercentDone equals percent: interval 2 and percent 0.25 put the
		// start 0.5 seconds ago.
		StartTime = Time.time - TimerInterval * percent;
	}

	public float PercentDone()
	{
		float percent = (Time.time - StartTime)/TimerInterval;
		if (percent > 1)
			percent = 1;
		else if (percent < 0)
			percent = 0;
		return percent;
	}
	
	public void SetDone()
	{
		StartTime = Time.time - TimerInterval;
	}
}
