/*
 * Counts a label up from 0 to a kill total as UpdateLabel is called, raising done when finished.
 */
using UnityEngine;

public class LevelStats_Kills : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _kills;
	private float _killsCounter;
	private float _timer;
	private bool _enabled;
	private bool _done;
	public bool done { get{ return _done; }  }
	
	// Use this for initialization
	void Start () 
	{
		textLabel.enabled = false;
	}
	public void Init(float targetKills, float time)
	{
		textLabel.enabled = true;
		_kills = targetKills;
		_killsCounter = 0;
		_timer = time;
		_done = false;
		textLabel.text = _killsCounter.ToString();
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			if(_timer > 0f) 
			{
				// Ceil rounds each step up to a whole kill; a target of 10 with timer 0.2 shows 8,
				// since Lerp(10, 0, 0.2) is 8.
				_killsCounter = (int)Mathf.Ceil(Mathf.Lerp(_kills,_killsCounter,_timer));
				textLabel.text = _killsCounter.ToString();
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
