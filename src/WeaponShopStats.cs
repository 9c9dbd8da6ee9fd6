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
		float d = damage / 100;
		float r = rateOfFire / 100;
		float a = accuracy / 100;
		
		DamageMesh.sliderValue = d;
		ROFMesh.sliderValue = r;
		AccuracyMesh.sliderValue = a;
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
