/*
 * Scales outline widths by screen width over 1024 at Start, restoring the saved widths on destroy.
 */
using UnityEngine;

public class Material_Helper : MonoBehaviour 
{
	
	public Material[] OutlineMaterials;
	private float[] startWidth;
	
	void Start()
	{
		float scale = Screen.width / 1024f;
		startWidth = new float[OutlineMaterials.Length];
		for(int i=0;i<OutlineMaterials.Length;i++)
		{
			if(OutlineMaterials[i].HasProperty("_Outline"))
			{
				startWidth[i] = OutlineMaterials[i].GetFloat("_Outline");
				// At 2048 pixels wide the scale is 2, so 0.01 becomes 0.02; materials without the
				// property are skipped.
				OutlineMaterials[i].SetFloat("_Outline",OutlineMaterials[i].GetFloat("_Outline")*scale);
			}
		}
	}
	
	void OnDestroy()
	{
		for(int i=0;i<OutlineMaterials.Length;i++)
		{
			if(OutlineMaterials[i].HasProperty("_Outline"))
			{
				OutlineMaterials[i].SetFloat("_Outline",startWidth[i]);
			}
		}
	}
}
