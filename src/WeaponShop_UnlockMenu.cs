using UnityEngine;

/// <summary>
/// Panel for a locked weapon: buy its unlock, or go back to the class view.
/// </summary>
public class WeaponShop_UnlockMenu : MonoBehaviour
{
	public static WeaponShop_UnlockMenu Instance;

	public GameObject unlockPanel;
	public UIButton unlockButton;
	public UIButton backButton;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UIEventListener.Get(unlockButton.gameObject).onClick += OnUnlock;
		UIEventListener.Get(backButton.gameObject).onClick += OnBack;
		HideGUI();
	}

	public void ShowGUI()
	{
		unlockPanel.SetActiveRecursively(true);
	}

	public void HideGUI()
	{
		unlockPanel.SetActive(false);
	}

	void OnUnlock(GameObject go)
	{
		WeaponShopSelection.Instance.SelectedWeapon.unlockable.OnBuy();
		HideGUI();
	}

	void OnBack(GameObject go)
	{
		WeaponShopSelection.Instance.BackToClassViewHit = true;
	}
}
