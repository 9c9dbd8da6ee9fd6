/*
 * Registers each enemy in LevelManager's active enemy list when it starts.
 */
using UnityEngine;

public class AI_Controller : MonoBehaviour
{
	void Start()
	{
		LevelManager.Instance.ActiveEnemyList.Add(this);
	}
}
