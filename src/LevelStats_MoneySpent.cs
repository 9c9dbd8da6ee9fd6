/*
 * Counts a dollar label up from 0 to the money spent while UpdateLabel is called, then marks done.
 */
using UnityEngine;

public class LevelStats_MoneySpent : MonoBehaviour 
{
	public UILabel textLabel;
	
	private float _moneySpent;
	private float _moneySpentCounter;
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
		_moneySpent = targetMoney;
		_moneySpentCounter = 0;
		_timer = time;
		_done = false;
		textLabel.text = _moneySpentCounter.ToString()+" $";
	}
	
	public void UpdateLabel()
	{
		if(!_done)
		{
			_enabled = true;
			// Once the timer reaches 0 the count stops and done is set; until then a Lerp step
			// updates the text. A target of 0 shows 0 throughout.
			if(_timer > 0f) 
			{
				_moneySpentCounter = (int)Mathf.Ceil(Mathf.Lerp(_moneySpent,_moneySpentCounter,_timer));
				textLabel.text = _moneySpentCounter.ToString()+" $";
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
