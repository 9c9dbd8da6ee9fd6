/*
 * While the player is in the Shop state, this steps the shop's class selection forward or back
 * (per Forward). It reacts to a touch beginning on this GUITexture or to Space being released;
 * every arrow instance responds to Space.
 */
using UnityEngine;

public class WeaponShopArrow : MonoBehaviour {

public Transform WeaponShopTransform;

private GUITexture gui; 

public bool Forward = true;

	void Start () {
		gui = GetComponent<GUITexture>();
	}
	
	void Update () {

		if(PlayerManager.state != PlayerManager.PlayerState.Shop)
			return;

		foreach(Touch touch in Input.touches) {
			if(touch.phase == TouchPhase.Began) {
				if(gui.HitTest(touch.position))
					OnActionButton();
			}
		}

		if(Input.GetKeyUp(KeyCode.Space))
			OnActionButton();

	}

	void OnMouseDown() {
	}

	void OnActionButton() {
		WeaponShopSelection.Instance.StepClass(Forward);
	}
}
