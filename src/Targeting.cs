/*
 * Aims the player's weapon each frame while the player is Playing. It locks onto the nearest
 * visible enemy inside the active weapon's aim cone, or otherwise points the weapon at whatever
 * the camera's forward ray hits. Update runs the cone check on a timer; that check rebuilds
 * targetEnemyList and picks targetEnemy, and the weapon follows that target between checks. The
 * last raycast result is kept in hit and read by HitPosition.
 */
using System.Collections.Generic;
using UnityEngine;

public class Targeting : MonoBehaviour {
	public static Targeting Instance;
	public UISprite Crosshair;
	public Transform WeaponTransform;
	public Transform MuzzleTransform;
	public LayerMask EnemyLayers;
	public LayerMask VisibilityLayers;
	public float Sensitivity = 200;
	public float MinRotation = -20;
	public float MaxRotation = 20;
	public float targetingRecalcTime = 0.3f;

	public Transform targetEnemy;
	List<Transform> targetEnemyList;
		
	Ray ray;
	RaycastHit hit;
	
	Transform myTransform;
	
	float _targetingRecalcTimer;

	public Transform TargetEnemy {
		get { return targetEnemy; }
		set { targetEnemy = value; }
	}

	public List<Transform> TargetEnemyList {
		get { return targetEnemyList; }
		set { targetEnemyList = value; }
	}

	/// <summary>
	/// For hits within 10 units the point's height is replaced by this object's height, so a hit at
	/// (3, 0.2, 5) with the player at y 1 gives (3, 1, 5).
	/// </summary>
	public Vector3 HitPosition {
		get {
			if(hit.distance>10)
				return hit.point;
			return new Vector3(hit.point.x, myTransform.position.y, hit.point.z);
		}
	}
	
	void Awake() {
		myTransform = transform;
	}
		
	// Use this for initialization
	void Start () {
		Instance = this;
		targetEnemyList = new List<Transform>();
		targetEnemy = null;
		_targetingRecalcTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (PlayerManager.state != PlayerManager.PlayerState.Playing) {
			if(targetEnemyList.Count > 0)
				targetEnemyList.Clear();
			Crosshair.enabled = false;
			return;
		}
		
		// The timer starts at 0 and only goes negative after the first Playing frame, so the first
		// check runs on the second frame and then about every targetingRecalcTime seconds.
		if(_targetingRecalcTimer<0f) {
			_targetingRecalcTimer = targetingRecalcTime;
			CheckShootingCone();
		}
		
		_targetingRecalcTimer -= Time.deltaTime;

		if (SystemInfo.deviceType == DeviceType.Desktop) {
			if (!Screen.lockCursor)
				Screen.lockCursor = true;
		}

		// If the camera is missing or disabled, the ray from an earlier frame is reused.
		if (TP_Camera.Instance != null && TP_Camera.Instance.camera.enabled)
			ray = new Ray (TP_Camera.Instance.camera.transform.position, TP_Camera.Instance.camera.transform.forward);

		// An active locked target takes priority over the camera ray, and hit is not refreshed
		// while it does.
		if (targetEnemy != null && targetEnemy.gameObject.activeSelf) {
			WeaponTransform.LookAt(targetEnemy);
			Crosshair.enabled = false;
		}
		else if (Physics.Raycast (ray, out hit)) {
			// Hits closer than 10 units leave the weapon at its previous aim.
			if(hit.distance>10)
				WeaponTransform.LookAt (hit.point);
			Crosshair.enabled = true;
			DrawCrosshair(hit.point);
		}
	}
	
	void DrawCrosshair(Vector3 hitPoint) {
		Vector3 worldPosition = Camera.main.WorldToScreenPoint(hitPoint);
	}
	
	 void CheckShootingCone() {
		Collider[] enemyArray = Physics.OverlapSphere(myTransform.position, 
				PlayerManager.Instance.ActiveWeaponData.Distance, EnemyLayers);
		
		float t;
		// Enemies farther than 50 units are never chosen as closest, even if they are within the
		// weapon's range.
		float closestDistance = 50;
		
		// check if we have an enemy
		if(enemyArray!=null && enemyArray.Length>0) {
			// The cone uses half of AimAngle, so an AimAngle of 60 accepts enemies less than 30
			// degrees off forward. An enemy leaves the list if it falls outside that cone or a
			// VisibilityLayers collider lies between it and this object.
			foreach(Collider col in enemyArray) {
				// check if the enemy in within our angle, and that there is no geometry between us (meaning they're probably behind a wall, or something to that effect)
				if(Vector3.Angle(myTransform.forward, col.transform.position-myTransform.position)
						< PlayerManager.Instance.ActiveWeaponData.AimAngle*0.5f 
						&& !Physics.Linecast(myTransform.position, col.transform.position, VisibilityLayers)) {
					if(!targetEnemyList.Contains(col.transform))
						targetEnemyList.Add(col.transform);
                } else if(targetEnemyList.Contains(col.transform))
					targetEnemyList.Remove(col.transform);
			}
			if(targetEnemyList.Count>0) {
				Transform closest = null;
				foreach(Transform col in targetEnemyList) {
					t=Vector3.Distance(myTransform.position, col.position);
					if(t<closestDistance) {
						closestDistance = t;
						closest = col;
					}
				}
				// check if we've already targeted the closest one...let's not play the targeted sound again
				if (closest != null && closest != targetEnemy) {
					targetEnemy = closest;
					Audio_PlayerVoiceController.instance.PlayPhrase(Audio_PlayerVoiceController.PhraseState.EnemyTargeted);
				}
			}
			else {
				// if we have none, set our target to null						
				targetEnemy = null;
				targetEnemyList.Clear();
			}
		} else
			targetEnemy = null;
		}
	}
