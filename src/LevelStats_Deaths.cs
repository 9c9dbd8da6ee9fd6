/*
 * Counts a label up from 0 to a death total across UpdateLabel calls, then sets done.
 */
using UnityEngine;

public class LevelStats_Deaths : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _deaths;
	private float _deathsCounter;
	private float _timer;
	private bool _enabled;
	private bool _done;
	public bool done { get{ return _done; }  }
	
	// Use this for initialization
	void Start () 
	{
		textLabel.enabled = false;
	}
	public void Init(float targetDeaths, float time)
	{
		textLabel.enabled = true;
		_deaths = targetDeaths;
		_deathsCounter = 0;
		_timer = time;
		_done = false;
		textLabel.text = _deathsCounter.ToString();
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			if(_timer > 0f) 
			{
				_deathsCounter = (int)Mathf.Ceil(Mathf.Lerp(_deaths,_deathsCounter,_timer));
				textLabel.text = _deathsCounter.ToString();
			}
			else 
			{
				_enabled = false;	
				_done = true;
			}
			// The timer falls by fixedDeltaTime per call, so the count's length depends on the
			// number of calls; done comes on the call after the timer reaches 0.
			_timer -= Time.fixedDeltaTime;
		}
	}
}
