using UnityEngine;

public class Tutorial_ShopButton : MonoBehaviour
{
	//gui objects used in tutorial to catch the user's attention
	public UISprite InstructionBG;
	public UILabel InstructionText;
	
	//reference to this button
	private UIButton _button;

	//used to ensure function only gets called once
	private bool triggered;

	//initialize private vars
	void Awake() {
		//components
		_button = GetComponent<UIButton>();
	}
	
	void Start() {
		//can't click it yet
		//turn off these unwanted ngui objects
		InstructionBG.enabled = false;
		InstructionText.enabled = false;
		_button.isEnabled = false;
		
		//function hasn't been called yet
		triggered = false;
	}
		
	/// <summary>
	/// Until clicked, this reapplies the lock every frame in the shop once the entry transition
	/// ends, so anything else that re-enables the weapons or the exit is overridden.
	/// </summary>
	void Update () {
		//only display the tutorial 
		//when the player is in the store
		if(PlayerManager.state == PlayerManager.PlayerState.Shop ) {
			//if the tutorial hasn't been triggered yet
			if(!triggered && !WeaponShopSelection.Instance.EnteringShop) {
				//disable raycasting for all weapons
				foreach(ShopItem item in WeaponShopSelection.Instance.Weapons) {
					// Without a collider, NGUI's raycast can't hit the weapon, which leaves this
					// button as the only shop item to press.
					item.collider.enabled = false;
				}
				
				//turn on tutorial notice 
				InstructionBG.enabled = true;
				InstructionText.enabled = true;
				
				//allow the user to press this button
				_button.isEnabled = true;
				
				//dont let them leave yet
				WeaponShopSelection.Instance.ExitButton.isEnabled = false;
			}
		}
		else 
		{
			//disable all this stuff until they enter store
			InstructionBG.enabled = false;
			// Leaving the shop only hides the notice; the colliders and the exit button stay as
			// they are.
			InstructionText.enabled = false;
		}
	}

	//special click function
	void OnClick()
	{
		//dont display instructions
		InstructionBG.enabled = false;
		InstructionText.enabled = false;
		
		//make sure this is only called once
		triggered = true;
		
		//button won't work more than once
		_button.isEnabled = false;
		
		//let them exit the store now
		WeaponShopSelection.Instance.ExitButton.isEnabled = true;

		//reenable raycasting for	shop objects	
		foreach(ShopItem item in WeaponShopSelection.Instance.Weapons) {
			item.collider.enabled = true;
		}

		//if specific audio, play it
		if(audio) {
			audio.Play();
		}
	}

}
