/*
 * Aims the Arrow each frame at targetPos, which a coroutine started once in Start sets to the
 * nearest of the active objective's transforms.
 */
using UnityEngine;
using System.Collections;

public class ArrowScript : MonoBehaviour {

	public Transform Arrow;
	private Vector3 targetPos;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(FindClosestObjective());
	}
	
	// Update is called once per frame
	void Update () {
		Arrow.LookAt(targetPos);
	}
	
	private IEnumerator FindClosestObjective(){
		float closestDistance = -1;
		for(int i=0;i<PlayerManager.Instance.activeObjective.ObjectiveTransform.Length;i++){
			float dist = Vector3.Distance(transform.position, PlayerManager.Instance.activeObjective.ObjectiveTransform[i].position);
			if(closestDistance == -1 || dist < closestDistance){
				closestDistance = dist;
				targetPos = PlayerManager.Instance.activeObjective.ObjectiveTransform[i].position;
				// Zeroing y flattens the aim point; the scan waits a second per objective, so
				// targetPos settles only after the last one is checked.
				targetPos.y = 0;
			}
			yield return new WaitForSeconds(1f);
		}
		
	}
}
