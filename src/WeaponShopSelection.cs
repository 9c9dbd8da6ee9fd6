/*
 * Runs the weapon shop screen as a state machine: handleState holds the per-frame handler, and
 * Update calls it only while the player is in the Shop state and no fade is running. In class view
 * the player swipes between class preview points and taps a weapon to fly the camera to it. An
 * available weapon then shows the buy menu and an unavailable one shows the unlock menu, until
 * BackToClassViewHit sends the camera back. Every move between views passes through a transition
 * state, which waits for the camera to reach its target before handing over to
 * transitionTargetState. Start loads class unlocks from PlayerPrefs and schedules delayed
 * availability checks, and EnterShop and ExitShop fade a plane and swap cameras around each visit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponShopSelection : MonoBehaviour 
{
	/// <summary>
	/// Signature shared by every Enter and State handler; each Exit handler takes one as the state
	/// to switch to.
	/// </summary>
	private delegate void StateHandler();
	/// <summary>
	/// Per-frame handler; each EnterState_ method replaces it with its State_ method, so an Enter
	/// handler runs for one frame only.
	/// </summary>
	private StateHandler handleState;
	/// <summary>
	/// State that State_Transition hands over to once the camera arrives; it is set just before the
	/// transition is entered.
	/// </summary>
	private StateHandler transitionTargetState;
	
	/// <summary>
	/// Assigned in Awake so other scripts can reach this component.
	/// </summary>
	public static WeaponShopSelection Instance;
	
	public Transform ShopCamera;
	
	public List<ShopItem> Weapons;
	public List<Transform> ClassPreviewPositions;
	public ShopItem SelectedWeapon;
	
	public Material AvailableMaterial;
	public Material UnavailableMaterial;
	
	public UISprite SwipeLeft;
	public UISprite SwipeRight;
	
	public AudioClip AvailableSound;
	public AudioClip UnavailableSound;
	
	public Transform Stats;
	
	public GameObject FadePlane;
	public UIButton ExitButton;

	/// <summary>
	/// Class whose PlayerPrefs unlock flag SetUnlockClass forces to 1 at Start.
	/// </summary>
	public PlayerManager.WeaponType WeaponClassUnlock;

	public bool MouseEnabled;

	/// <summary>
	/// Class preview point the camera rests at in class view; EnterShop and StepClass set it from
	/// ClassPreviewPositions.
	/// </summary>
	private Transform CurrentPreviewPosition;
	/// <summary>
	/// Screen x of the last touch that began, used as the origin for swipe detection.
	/// </summary>
	private float touchDownX;	
	/// <summary>
	/// Set once a swipe has stepped a class. It blocks further steps and weapon taps until a new
	/// touch begins with the camera at the preview point's x.
	/// </summary>
	private bool scrolling;
	/// <summary>
	/// ClassView until a weapon is tapped, then WeaponView until a back request returns the camera.
	/// </summary>
	private CameraState cameraState;
	/// <summary>
	/// Index into ClassPreviewPositions; StepClass keeps it within 0 to Count - 1.
	/// </summary>
	private int activeClassID;
	private WeaponShopStats statsScript;
	
	/// <summary>
	/// True while FadePlaneIn runs; Update skips the state machine meanwhile.
	/// </summary>
	private bool enteringShop = false;
	public bool EnteringShop
	{
		get {return enteringShop;}
	}
	/// <summary>
	/// True while FadePlaneOut runs, with the same effect on Update.
	/// </summary>
	private bool exitingShop = false;

	/// <summary>
	/// Back request read by the equip and unlock states. It is cleared on each new touch in class
	/// view and on entering the shop.
	/// </summary>
	public bool BackToClassViewHit
	{
		get;
		set;
	}
	
	private void Awake()
	{
		Instance = this;
		cameraState = CameraState.ClassView;
	} 
	
	private void Start () 
	{   
        // OnExitShop runs when the exit button is clicked.
        UIEventListener.Get(ExitButton.gameObject).onClick += OnExitShop;
        // The shop starts hidden: camera, fade plane, arrows, exit button, equipped markers and
        // buy menu stay off until EnterShop.
        ShopCamera.camera.enabled = false;
		FadePlane.renderer.enabled = false;
		DisableSwipeArrows();
		
		ExitButton.gameObject.SetActiveRecursively(false);
		
		foreach (ShopItem s in Weapons)
		{
			s.EquipedGUI.enabled = false;
		}
		WeaponBuyMenu.Instance.HideMenu();
		
		// The flag must be written before GetAvailableClasses reads the flags back into
		// PlayerManager.
		SetUnlockClass();
		GetAvailableClasses();
		
		BackToClassViewHit = false;

		// Every item starts with the unavailable material. One delayed SetAvailableWeapons pass is
		// started per item, for that item's type.
		foreach (ShopItem s in Weapons)
		{
			s.renderer.material = UnavailableMaterial;
			StartCoroutine(SetAvailableWeapons(s.WeaponData.Type));
		}

		// The first handled frame switches straight into State_SelectWeapon.
		handleState = EnterState_SelectWeapon;
	}
	
	void Update()
	{
		if (PlayerManager.state == PlayerManager.PlayerState.Shop)
		{
			// No input is handled while the fade plane is animating in or out.
			if (enteringShop || exitingShop) return;
			
			handleState();
		}
	}
	
	#region SelectWeapon
	
	private void EnterState_SelectWeapon()
	{
		handleState = State_SelectWeapon;
	}
	
	/// <summary>
	/// Handles touches each frame. Once MoveCamera has tapped a weapon and set WeaponView, it picks
	/// the buy menu for an available weapon or the unlock menu otherwise, then starts the camera
	/// flight through the transition state.
	/// </summary>
	private void State_SelectWeapon()
	{
		MoveCamera();
		
		if (cameraState != CameraState.ClassView)
		{
			if (SelectedWeapon.WeaponData.IsAvailable)
			{
				transitionTargetState = EnterState_EquipWeapon;
			}
			else
			{
				transitionTargetState = EnterState_UnlockWeapon;
			}
			ExitState_SelectWeapon(EnterState_Transition);
		}
	}
	
	/// <summary>
	/// Hides the weapon's equipped marker, the arrows and the exit button, and starts a one-second
	/// tween to the weapon's preview point. The sound plays only if an AudioSource is attached.
	/// </summary>
	private void ExitState_SelectWeapon(StateHandler targetState)
	{
		if (SelectedWeapon.EquipedGUI.enabled)
		{
			SelectedWeapon.EquipedGUI.enabled = false;
		}
		
		DisableSwipeArrows();
		
		iTween.MoveTo(ShopCamera.gameObject, SelectedWeapon.PreviewPosition.position, 1f);
		
		if (audio)
		{
			audio.clip = AvailableSound;
			audio.Play();
		}
		
		handleState = targetState;	
	}
	
	#endregion
	
	#region EquipWeapon
	
	/// <summary>
	/// Shows the buy menu once, on the frame the transition hands over.
	/// </summary>
	private void EnterState_EquipWeapon()
	{
		handleState = State_EquipWeapon;
		
		WeaponBuyMenu.Instance.ShowMenu();
	}
	
	private void State_EquipWeapon()
	{
		if (BackToClassViewHit)
		{
			// While the buy menu's replace prompt is active, a back request is discarded rather
			// than acted on.
			if (WeaponBuyMenu.Instance.ReplaceActive)
			{
				BackToClassViewHit = false;
				return;
			}
			
			// SelectedWeapon is cleared here, so cameraState must go back to ClassView before the
			// transition. State_Transition then targets CurrentPreviewPosition; its WeaponView
			// branch reads SelectedWeapon.
			SelectedWeapon.Selected = false;
			SelectedWeapon = null;
			
			SetSwipeArrows();
			
			// Markers are recomputed from the current equipped list before class view returns.
			SetEquiped();
			SetPermaEquiped();
			
			iTween.MoveTo(ShopCamera.gameObject, CurrentPreviewPosition.position, 1f);
			cameraState = CameraState.ClassView;
			
			if (audio)
			{
				audio.clip = AvailableSound;
				audio.Play();
			}
			
			transitionTargetState = EnterState_SelectWeapon;
			ExitState_EquipWeapon(EnterState_Transition);
		}
	}
	
	private void ExitState_EquipWeapon(StateHandler targetState)
	{
		// The buy menu is hidden before the camera flight back starts.
		WeaponBuyMenu.Instance.HideMenu();
		handleState = targetState;
	}
	
	#endregion

	#region UnlockWeapon

	/// <summary>
	/// Shows the unlock menu on the frame the transition hands over.
	/// </summary>
	private void EnterState_UnlockWeapon()
	{
		WeaponShop_UnlockMenu.Instance.ShowGUI();
		
		handleState = State_UnlockWeapon;
	}

	/// <summary>
	/// Same return path as State_EquipWeapon, but without the replace-prompt check.
	/// </summary>
	private void State_UnlockWeapon()
	{
		if (BackToClassViewHit)
		{
			SelectedWeapon.Selected = false;
			SelectedWeapon = null;
			
			SetSwipeArrows();
			
			SetEquiped();
			SetPermaEquiped();
			
			iTween.MoveTo(ShopCamera.gameObject, CurrentPreviewPosition.position, 1f);
			cameraState = CameraState.ClassView;
			
			if (audio)
			{
				audio.clip = AvailableSound;
				audio.Play();
			}
			
			transitionTargetState = EnterState_SelectWeapon;
			ExitState_UnlockWeapon(EnterState_Transition);
		}
	}

	private void ExitState_UnlockWeapon(StateHandler targetState)
	{
		WeaponShop_UnlockMenu.Instance.HideGUI();

		handleState = targetState;
	}

	#endregion

	#region Transition
	
	private void EnterState_Transition()
	{
		handleState = State_Transition;
	}
	
	/// <summary>
	/// Each frame, checks whether the tweening camera is within 0.5 units of its target, then snaps
	/// exactly onto it and hands over. For example, a camera 0.4 units away switches on that frame,
	/// while one 0.6 units away waits another frame.
	/// </summary>
	private void State_Transition()
	{	
		if (cameraState == CameraState.WeaponView)
		{
			if (Vector3.Distance(ShopCamera.position, SelectedWeapon.PreviewPosition.position) < .5f)
			{
				ShopCamera.position = SelectedWeapon.PreviewPosition.position;
				ExitState_Transition(transitionTargetState);
			}
		}
		else
		{
			if (Vector3.Distance(ShopCamera.position, CurrentPreviewPosition.position) < .5f)
			{	
				ShopCamera.position = CurrentPreviewPosition.position;			
				ExitState_Transition(transitionTargetState);	
			}	
		}
	}
	
	private void ExitState_Transition(StateHandler targetState)
	{
		handleState = targetState;
	}
	
	#endregion
	
	/// <summary>
	/// Acts on touches only in class view. A horizontal drag of more than 10 pixels from the
	/// touch-down x steps one class, and a touch that ends without a scroll raycasts from the shop
	/// camera to pick a weapon.
	/// </summary>
	private void MoveCamera()
	{
		foreach(Touch t in Input.touches)
		{
			if (cameraState == CameraState.ClassView)
			{
				if (t.phase == TouchPhase.Began)
				{
					touchDownX = t.position.x;
					BackToClassViewHit = false;
					
					// The scroll lock is released only by a touch that begins once the camera's x
					// equals the preview point's x, that is, after the tween has finished.
					if (scrolling)
					{
						 if (ShopCamera.position.x == CurrentPreviewPosition.position.x)
						 {
							scrolling = false;
						}
					}
				} 
				 
				if (t.phase == TouchPhase.Moved)
				{
					// Dragging right steps back a class and dragging left steps forward. For
					// example, down at x 200 and moved to 215 calls StepClass(false).
					if (t.position.x > touchDownX + 10 && !scrolling)
					{
						scrolling = true;
						StepClass(false);
					}
					
					if (t.position.x < touchDownX - 10 && !scrolling)
					{
						scrolling = true;
						StepClass(true);
					}
					
					// Re-issued on every move event, so the camera keeps heading to the current
					// class point.
					iTween.MoveTo(ShopCamera.gameObject, CurrentPreviewPosition.position, 1f);
				}
				
				if ((t.phase == TouchPhase.Ended) || (t.phase == TouchPhase.Canceled))
				{
					// A touch that scrolled never selects a weapon.
					if (!scrolling)
					{		
						Ray ray = ShopCamera.camera.ScreenPointToRay(t.position);
						RaycastHit hit;
						
						if (Physics.Raycast(ray, out hit))
						{
							foreach (ShopItem s in Weapons)
							{
								// The first item whose collider was hit is selected. Setting
								// WeaponView makes State_SelectWeapon leave on this same frame.
								if (hit.collider == s.collider) 
								{
									SelectedWeapon = s;
									SelectedWeapon.Selected = true;
									cameraState = CameraState.WeaponView;
									break;
								}
							}
						}	
					}
				}
			}
		}
	}
	
	// Steps the class view one class forward or back, for a swipe or a shop arrow.
	public void StepClass(bool forward)
	{
		// Ignored outside class view.
		if (cameraState != CameraState.ClassView)
			return;

		// Steps are clamped, but arrows and tween are refreshed either way. For example, with
		// three positions at index 2, StepClass(true) keeps index 2.
		if (!forward && activeClassID > 0)
		{
			CurrentPreviewPosition = ClassPreviewPositions[--activeClassID];
		}
		
		if (forward && activeClassID < (ClassPreviewPositions.Count - 1))
		{		
			CurrentPreviewPosition = ClassPreviewPositions[++activeClassID];
		}
		SetSwipeArrows();
		iTween.MoveTo(ShopCamera.gameObject, CurrentPreviewPosition.position, 1f);
	}
	
	private void SetEquiped()
	{
		// Shows the equipped marker on items whose WeaponData is in PlayerManager's equipped list
		// and hides it on the rest.
		foreach (ShopItem s in Weapons)
		{
			if (PlayerManager.Instance.EquipedWeaponList.Contains(s.WeaponData))
			{
				s.EquipedGUI.enabled = true;
			}
			else
			{
				s.EquipedGUI.enabled = false;
			}
		}
	}

	// Displays visual icon 
	private void SetPermaEquiped()
	{
		// Shows the perma-equip marker on items flagged AddOnStart and hides it elsewhere.
		foreach (ShopItem s in Weapons)
		{
			if(s.WeaponData.AddOnStart == true)
			{
				 s.PermaEquipGUI.enabled = true;
			}
			else
			{
				s.PermaEquipGUI.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// The left arrow is hidden at the first class and the right at the last, with both shown in
	/// between. The exit button is shown alongside.
	/// </summary>
	private void SetSwipeArrows()
	{
		if (activeClassID <= 0)
		{
			SwipeLeft.enabled = false;
			SwipeRight.enabled = true;
			
		}
		else if (activeClassID >= (ClassPreviewPositions.Count - 1))
		{
			SwipeLeft.enabled = true;
			SwipeRight.enabled = false;
		}
		else
		{
			SwipeLeft.enabled = true;
			SwipeRight.enabled = true;
		}
		
		ExitButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides both arrows and the exit button together.
	/// </summary>
	private void DisableSwipeArrows()
	{
		SwipeLeft.enabled = false;
		SwipeRight.enabled = false;
		
		ExitButton.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Recolours every item from its IsAvailable flag immediately, with no delay or unlock checks.
	/// </summary>
	public void GetAvailableWeapons()
	{
		foreach (ShopItem s in Weapons)
        {
			if (s.WeaponData.IsAvailable)
			{
				s.renderer.material = AvailableMaterial;
			}
			else
			{
				s.renderer.material = UnavailableMaterial;
			}
		}		
	}
	
	/// <summary>
	/// After one second, visits items of the given type that are still unavailable. If their class
	/// is unlocked and its kill count reaches KillsToUnlock, an item becomes available, joins the
	/// available list and shows the unlock and objective notifications; otherwise only its progress
	/// is updated. For example, 12 pistol kills against 10 unlocks the item, while 8 only updates
	/// progress.
	/// </summary>
	public IEnumerator SetAvailableWeapons(PlayerManager.WeaponType Type)
	{
		yield return new WaitForSeconds(1);

		foreach (ShopItem s in Weapons)
		{
			if(s.WeaponData.Type == Type)
			{
				if(!s.WeaponData.IsAvailable)
				{
					if (Type == PlayerManager.WeaponType.Pistol && PlayerManager.Instance.pistolClassUnlocked)
					{
						if (PlayerManager.Instance.pistolKills >= s.KillsToUnlock)
						{
							s.renderer.material = AvailableMaterial;
							s.WeaponData.IsAvailable = true;
							PlayerManager.Instance.AvailableWeaponList.Add(s.WeaponData);
						
							InfoText.Instance.ShowNotification("New " + Type + " unlocked");
							InfoText.Instance.ShowNotification(LevelManager.Instance.Objectives[LevelManager.Instance.CurrentObjectiveID].ObjectiveText);
						}
						else
						{
							s.CalculateUnlockProgress(PlayerManager.Instance.pistolKills);
						}
					}

					else if (Type == PlayerManager.WeaponType.Shotgun && PlayerManager.Instance.shotgunClassUnlocked)
					{
						if (PlayerManager.Instance.shotgunKills >= s.KillsToUnlock)
						{
							s.renderer.material = AvailableMaterial;
							s.WeaponData.IsAvailable = true;
							PlayerManager.Instance.AvailableWeaponList.Add(s.WeaponData);

							InfoText.Instance.ShowNotification("New " + Type + " unlocked");
							InfoText.Instance.ShowNotification(LevelManager.Instance.Objectives[LevelManager.Instance.CurrentObjectiveID].ObjectiveText);
						}
						else
						{
							s.CalculateUnlockProgress(PlayerManager.Instance.shotgunKills);
						}
					}

					else if (Type == PlayerManager.WeaponType.SMG && PlayerManager.Instance.smgClassUnlocked)
					{
						if (PlayerManager.Instance.smgKills >= s.KillsToUnlock)
						{
							s.renderer.material = AvailableMaterial;
							s.WeaponData.IsAvailable = true;
							PlayerManager.Instance.AvailableWeaponList.Add(s.WeaponData);

							InfoText.Instance.ShowNotification("New " + Type + " unlocked");
							InfoText.Instance.ShowNotification(LevelManager.Instance.Objectives[LevelManager.Instance.CurrentObjectiveID].ObjectiveText);
						}
						else
						{
							s.CalculateUnlockProgress(PlayerManager.Instance.smgKills);
						}
					}

					else if (Type == PlayerManager.WeaponType.AR && PlayerManager.Instance.arClassUnlocked)
					{
						if (PlayerManager.Instance.arKills >= s.KillsToUnlock)
						{
							s.renderer.material = AvailableMaterial;
							s.WeaponData.IsAvailable = true;
							PlayerManager.Instance.AvailableWeaponList.Add(s.WeaponData);

							InfoText.Instance.ShowNotification("New " + Type + " unlocked");
							InfoText.Instance.ShowNotification(LevelManager.Instance.Objectives[LevelManager.Instance.CurrentObjectiveID].ObjectiveText);
						}
						else
						{
							s.CalculateUnlockProgress(PlayerManager.Instance.arKills);
						}
					}

					else if (Type == PlayerManager.WeaponType.Heavy && PlayerManager.Instance.heavyClassUnlocked)
					{
						if (PlayerManager.Instance.heavyKills >= s.KillsToUnlock)
						{
							s.renderer.material = AvailableMaterial;
							s.WeaponData.IsAvailable = true;
							PlayerManager.Instance.AvailableWeaponList.Add(s.WeaponData);

							InfoText.Instance.ShowNotification("New " + Type + " unlocked");
							InfoText.Instance.ShowNotification(LevelManager.Instance.Objectives[LevelManager.Instance.CurrentObjectiveID].ObjectiveText);
						}
						else
						{
							s.CalculateUnlockProgress(PlayerManager.Instance.heavyKills);
						}
					}
				}
				else
				{
					// Items that are already available get their progress renderer hidden.
					s.UnlockProgress.renderer.enabled = false;
				}
			}
			// Yields one frame per item, of any type, and recounts unlocks each time, so a pass
			// over N items spans N frames after the delay.
			yield return null;
			CalculateAllWeaponsUnlock();
		}
	}

	/// <summary>
	/// For the configured class only, writes 1 when the flag is missing or 0, then saves.
	/// </summary>
	private void SetUnlockClass()
	{
		if (WeaponClassUnlock == PlayerManager.WeaponType.Pistol)
		{
			if (!PlayerPrefs.HasKey("Pistol class unlocked"))
			{
				PlayerPrefs.SetInt("Pistol class unlocked", 1);
			}

			else if (PlayerPrefs.GetInt("Pistol class unlocked") == 0)
			{
				PlayerPrefs.SetInt("Pistol class unlocked", 1);
			}
		}

		if (WeaponClassUnlock == PlayerManager.WeaponType.SMG)
		{
			if (!PlayerPrefs.HasKey("SMG class unlocked"))
			{
				PlayerPrefs.SetInt("SMG class unlocked", 1);
			}
			
			else if (PlayerPrefs.GetInt("SMG class unlocked") == 0)
			{
				PlayerPrefs.SetInt("SMG class unlocked", 1);
			}
		}

		if (WeaponClassUnlock == PlayerManager.WeaponType.AR)
		{
			if (!PlayerPrefs.HasKey("AR class unlocked"))
			{
				PlayerPrefs.SetInt("AR class unlocked", 1);
			}

			else if (PlayerPrefs.GetInt("AR class unlocked") == 0)
			{
				PlayerPrefs.SetInt("AR class unlocked", 1);
			}
		}

		if (WeaponClassUnlock == PlayerManager.WeaponType.Shotgun)
		{
			if (!PlayerPrefs.HasKey("Shotgun class unlocked"))
			{
				PlayerPrefs.SetInt("Shotgun class unlocked", 1);
			}
			
			else if (PlayerPrefs.GetInt("Shotgun class unlocked") == 0)
			{
				PlayerPrefs.SetInt("Shotgun class unlocked", 1);
			}
		}

		if (WeaponClassUnlock == PlayerManager.WeaponType.Heavy)
		{
			if (!PlayerPrefs.HasKey("Heavy class unlocked"))
			{
				PlayerPrefs.SetInt("Heavy class unlocked", 1);
			}
			
			else if (PlayerPrefs.GetInt("Heavy class unlocked") == 0)
			{
				PlayerPrefs.SetInt("Heavy class unlocked", 1);
			}
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Copies flags equal to 1 into PlayerManager. Missing or other values leave the boolean
	/// untouched, so this only ever sets booleans to true.
	/// </summary>
	private void GetAvailableClasses()
	{
		if (PlayerPrefs.HasKey("Pistol class unlocked"))
		{
			if (PlayerPrefs.GetInt("Pistol class unlocked") == 1)
			{
				PlayerManager.Instance.pistolClassUnlocked = true;
			}
		}

		if (PlayerPrefs.HasKey("SMG class unlocked"))
		{
			if (PlayerPrefs.GetInt("SMG class unlocked") == 1)
			{
				PlayerManager.Instance.smgClassUnlocked = true;
			}
		}

		if (PlayerPrefs.HasKey("AR class unlocked"))
		{
			if (PlayerPrefs.GetInt("AR class unlocked") == 1)
			{
				PlayerManager.Instance.arClassUnlocked = true;
			}
		}

		if (PlayerPrefs.HasKey("Shotgun class unlocked"))
		{
			if (PlayerPrefs.GetInt("Shotgun class unlocked") == 1)
			{
				PlayerManager.Instance.shotgunClassUnlocked = true;
			}
		}

		if (PlayerPrefs.HasKey("Heavy class unlocked"))
		{
			if (PlayerPrefs.GetInt("Heavy class unlocked") == 1)
			{
				PlayerManager.Instance.heavyClassUnlocked = true;
			}
		}
	}

	/// <summary>
	/// Reports the achievement with 100 on every call while 13 or more items are available.
	/// </summary>
	private void CalculateAllWeaponsUnlock()
	{
		int unlockedWeapons = 0;

		foreach (ShopItem s in Weapons)
		{
			if(s.WeaponData.IsAvailable)
			{
				unlockedWeapons += 1;
			}
		}

		if (unlockedWeapons >= 13)
		{
			LevelStats.Instance.ReportAchievement(100, "Weapons");
		}
	}
	
	/// <summary>
	/// Fades in, swaps to the shop camera and hides the in-game UI. The fade sets enteringShop,
	/// which holds off the state machine until it completes.
	/// </summary>
	public void EnterShop()
	{
        MusicPlayer.Insatance.FadeOutMusic();

		StartCoroutine(FadePlaneIn());
		
		GetAvailableWeapons();
		
		ShopCamera.camera.enabled = true;
		ExitButton.gameObject.SetActiveRecursively(true);
		ExitButton.isEnabled = true;
		
		PlayerManager.state = PlayerManager.PlayerState.Shop;
		
		BackToClassViewHit = false;
		
		SetSwipeArrows();
		SetEquiped();
		SetPermaEquiped();
		
		GUI_Ingame.Instance.HideGUI();

		TP_Camera.Instance.camera.enabled = false;
		
		// Each visit starts at the first class, with the camera placed there directly rather than
		// tweened.
		CurrentPreviewPosition = ClassPreviewPositions[0];
		activeClassID = 0;
		ShopCamera.transform.position = CurrentPreviewPosition.position;

		AmmoDisplay.Instance.DisableDisplay();

		// Resets the machine so the next handled frame lands in the select state.
		handleState = EnterState_SelectWeapon;
		
		Audio_PlayerVoiceController.instance.PlayPhrase(Audio_PlayerVoiceController.PhraseState.Shop, 1f);
	}
	
	/// <summary>
	/// PlayerManager stays in the Shop state until FadePlaneOut finishes, while exitingShop keeps
	/// the state machine idle.
	/// </summary>
	public void ExitShop()
	{
        MusicPlayer.Insatance.FadeInMusic();

		ExitButton.isEnabled = false;
		DisableSwipeArrows();

		foreach (ShopItem s in Weapons)
		{
			s.EquipedGUI.enabled = false;
		}
		
		// Stops every coroutine on this behaviour, including pending availability passes and a
		// running fade in, before the fade out starts.
		StopAllCoroutines();
		StartCoroutine(FadePlaneOut());
		
		ExitButton.gameObject.SetActiveRecursively(false);
		
		GUI_Ingame.Instance.ShowGUI();

		AmmoDisplay.Instance.EnableDisplay();
	}
	
	/// <summary>
	/// Sets alpha to 1, then subtracts 0.1 per frame until it reaches 0 or below, taking about ten
	/// frames, and hides the plane.
	/// </summary>
	private IEnumerator FadePlaneIn()
	{
		enteringShop = true;
		
		if (!FadePlane.renderer.enabled) FadePlane.renderer.enabled = true;
		FadePlane.renderer.material.color = new Color(FadePlane.renderer.material.color.r, FadePlane.renderer.material.color.g, FadePlane.renderer.material.color.b, 1f);
		
		while (FadePlane.renderer.material.color.a > 0)
		{
			FadePlane.renderer.material.color -= new Color(0, 0, 0, .1f);
			yield return null;
		}
		
		if (FadePlane.renderer.enabled) FadePlane.renderer.enabled = false;
		
		enteringShop = false;
	}
	
	/// <summary>
	/// Raises alpha by 0.1 per frame up to 1, then restores the gameplay camera. It waits for the
	/// player's spawn plane fade to finish before returning the player to Playing.
	/// </summary>
	private IEnumerator FadePlaneOut()
	{
		exitingShop = true;
		
		if (!FadePlane.renderer.enabled)FadePlane.renderer.enabled = true;
		
		while (FadePlane.renderer.material.color.a < 1)
		{
			FadePlane.renderer.material.color += new Color(0, 0, 0, .1f);
			yield return null;
		}
		
		ShopCamera.camera.enabled = false;
		TP_Camera.Instance.camera.enabled = true;
		
		PlayerHealth.Instance.StartCoroutine(PlayerHealth.Instance.FadeOutSpawnPlane());
		
		if (FadePlane.renderer.enabled) FadePlane.renderer.enabled = false;
		
		while (PlayerHealth.Instance.SpawnPlaneRunning)
		{
			yield return null;
		}
		
		exitingShop = false;
		PlayerManager.state = PlayerManager.PlayerState.Playing;
	}

    /// <summary>
    /// Clears the shop button's InShop flag before leaving.
    /// </summary>
    private void OnExitShop(GameObject go)
    {
        WeaponShopButton.Instance.InShop = false;
        ExitShop();
    }
}
