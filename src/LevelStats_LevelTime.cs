/*
 * Counts a time label up to a level duration in seconds, shown as hours:minutes:seconds, advancing
 * on each UpdateLabel call until done.
 */
using UnityEngine;

public class LevelStats_LevelTime : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _levelTime;
	private float _levelTimeCounter;
	private float _timer;
	private bool _enabled;
	private bool _done;
	public bool done { get{ return _done; }  }
	private System.TimeSpan _t;
	
	// Use this for initialization
	void Start () 
	{
		textLabel.enabled = false;
	}
	public void Init(float targetTime, float time)
	{
		textLabel.enabled = true;
		_levelTime = targetTime;
		_levelTimeCounter = 0;
		_timer = time;
		_done = false;
		
		_t = System.TimeSpan.FromSeconds(_levelTime);
	
		// Init shows the full time at once; the first UpdateLabel call then drops it to the Lerp
		// value before it climbs back; 125.4 s reads 00:02:05.
		textLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}",_t.Hours,_t.Minutes,_t.Seconds);
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			if(_timer > 0f) 
			{
				_levelTimeCounter = (int)Mathf.Ceil(Mathf.Lerp(_levelTime,_levelTimeCounter,_timer));
				_t = System.TimeSpan.FromSeconds(_levelTimeCounter);
				textLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}",_t.Hours,_t.Minutes,_t.Seconds);
			}
			else 
			{
				_enabled = false;	
				_done = true;
			}
			_timer -= Time.fixedDeltaTime;
		}
	}
}
