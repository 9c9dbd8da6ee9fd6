/*
 * Shows a weapon's damage, rate of fire and accuracy on three UI sliders, which can be switched on
 * or off together.
 */
using UnityEngine;

public class WeaponShopStats : MonoBehaviour
{
	public UISlider DamageMesh;
	public UISlider ROFMesh;
	public UISlider AccuracyMesh;
	
	private float damageStartScale;
	private float rofStartScale;
	private float accuracyStartScale;
	
	private void Start()
	{
	}
	
	public void AdjustStats(float damage, float rateOfFire, float accuracy)
	{
		// Stats are scaled by 100, so a damage of 75 sets the slider to 0.75.
		DamageMesh.sliderValue = damage / 100;
		ROFMesh.sliderValue = rateOfFire / 100;
		AccuracyMesh.sliderValue = accuracy / 100;
	}
	
	public void EnableStats()
	{
		DamageMesh.enabled = true;
		ROFMesh.enabled = true;
		AccuracyMesh.enabled = true;
	}
	
	public void DisableStats()
	{
		DamageMesh.enabled = false;
		ROFMesh.enabled = false;
		AccuracyMesh.enabled = false;
	}
}
