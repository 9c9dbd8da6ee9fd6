/*
 * Counts a dollar label up from 0 to a target while the owner calls UpdateLabel each frame.
 */
using UnityEngine;

public class LevelStats_BonusScore : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _score;
	private float _scoreCounter;
	private float _timer;
	private bool _enabled;
	private bool _done;
	public bool done { get{ return _done; }  }
	
	// Use this for initialization
	void Start () 
	{
		textLabel.enabled = false;
	}
	public void Init(float targetScore, float time)
	{
		textLabel.enabled = true;
		_score = targetScore;
		_scoreCounter = 0;
		_timer = time;
		_done = false;
		textLabel.text = _scoreCounter.ToString()+" $";
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			if(_timer > 0f) 
			{
				// Lerp yields the target at t 0 and the current count at t 1: a target of 100 with
				// timer 0.5 gives 50, then 76 once the timer is 0.48.
				_scoreCounter = (int)Mathf.Ceil(Mathf.Lerp(_score,_scoreCounter,_timer));
				textLabel.text = _scoreCounter.ToString()+" $";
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
