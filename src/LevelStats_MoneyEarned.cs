/*
 * Counts a dollar label up from 0 to the money earned across UpdateLabel calls, flagging done at
 * the end.
 */
using UnityEngine;

public class LevelStats_MoneyEarned : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _moneyEarned;
	private float _moneyEarnedCounter;
	private float _timer;
	private bool _enabled;
	private bool _done;
	public bool done { get{ return _done; }  }
	
	// Use this for initialization
	void Start () 
	{
		textLabel.enabled = false;
	}
	
	public void Init(float targetMoney, float time)
	{
		textLabel.enabled = true;
		_moneyEarned = targetMoney;
		_moneyEarnedCounter = 0;
		_timer = time;
		_done = false;
		textLabel.text = _moneyEarnedCounter.ToString()+" $";
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			if(_timer > 0f) 
			{
				// Each call pulls the count toward the target by the timer's weight; with timer
				// 0.3, a target of 500 first shows 350, rounded up by Ceil.
				_moneyEarnedCounter = (int)Mathf.Ceil(Mathf.Lerp(_moneyEarned,_moneyEarnedCounter,_timer));
				textLabel.text = _moneyEarnedCounter.ToString()+" $";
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
