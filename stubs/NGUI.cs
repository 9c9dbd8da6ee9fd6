// Stand-in for the NGUI widgets the scripts use: labels, sprites, buttons, sliders and the click listener.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Material material = new Material();
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

/// <summary>A button is enabled while its collider is, so a disabled one can't be clicked.</summary>
public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return collider && collider.enabled; }
		set { if (collider) collider.enabled = value; }
	}
}

/// <summary>Calls onClick with its object when that object is clicked.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener ? listener : go.AddComponent<UIEventListener>();
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
