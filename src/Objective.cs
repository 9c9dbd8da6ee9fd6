/*
 * One objective: its ID, the points that reach it and its notification text.
 */
using UnityEngine;

[System.Serializable]
public class Objective
{
	public int ID;
	public Transform[] ObjectiveTransform;
	public string ObjectiveText;
}
