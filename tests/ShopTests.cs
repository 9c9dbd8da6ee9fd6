/*
 * These tests open the shop through Play.OpenInShop or by typed clicks, then check camera moves,
 * purchases, unlocks and restores against PlayerPrefs and PlayerManager. GoogleIAB.MarkPaid
 * decides whether a store click succeeds: unpaid clicks show progress for one frame and then
 * return, and paid ones grant the product.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : PlayTest
{
	[Fact]
	public void ShopOpensStepsBetweenClassesShowsAWeaponAndClosesBackToPlay()
	{
		Play.Level(2);
		// After 15 frames the shop owns the player state, and the shop camera replaces the
		// gameplay camera.
		Play.Do("frames 1", "click ShopButton", "frames 15");
		WeaponShopSelection shop = WeaponShopSelection.Instance;
		Assert.Equal(PlayerManager.PlayerState.Shop, PlayerManager.state);
		Assert.True(WeaponShopButton.Instance.InShop && shop.ShopCamera.camera.enabled && !TP_Camera.Instance.camera.enabled);
		// Swiping, or tapping an arrow, moves the camera to the next class's preview position
		// within 25 frames.
		Play.Do("swipe left", "frames 25");
		Assert.Equal(shop.ClassPreviewPositions[1].position, shop.ShopCamera.position);
		Play.Do("tap ArrowRight", "frames 25");
		Assert.Equal(shop.ClassPreviewPositions[2].position, shop.ShopCamera.position);
		Play.Do("tap ArrowLeft", "frames 25", "tap Item SMG 1", "frames 30");
		Assert.True(WeaponBuyMenu.Instance.MenuActive);
		Assert.Equal(Play.Item("SMG 1").PreviewPosition.position, shop.ShopCamera.position);
		Play.Do("click BackButton", "frames 30");
		// Backing out of the buy menu must return the camera to the class position it came from.
		Assert.Equal((false, shop.ClassPreviewPositions[1].position), (WeaponBuyMenu.Instance.MenuActive, shop.ShopCamera.position));
		Play.Do("tap Item SMG 1", "frames 30", "key Space", "frames 5");
		Assert.Equal((true, Play.Item("SMG 1").PreviewPosition.position), (WeaponBuyMenu.Instance.MenuActive, shop.ShopCamera.position));
		Play.Do("click BackButton", "frames 30", "click ExitButton", "frames 30");
		Assert.Equal(PlayerManager.PlayerState.Playing, PlayerManager.state);
		Assert.True(!WeaponShopButton.Instance.InShop && TP_Camera.Instance.camera.enabled && Play.Find("ShopButton"));
		// Level time must run again once the shop is closed, and targeting must resume on Enemy1.
		float time = LevelStats.Instance.LevelTime;
		Play.Do("frames 10");
		Assert.True(LevelStats.Instance.LevelTime > time);
		Assert.Equal("Enemy1", Targeting.Instance.TargetEnemy.name);
	}

	[Fact]
	public void KillsMakeWeaponsOfTheLevelsClassAvailable()
	{
		Play.Level(2, ("SMGKills", 15), ("AR class unlocked", 1), ("ARKills", 5), ("Shotgun class unlocked", 1), ("ShotgunKills", 10), ("Heavy class unlocked", 1), ("HeavyKills", 20));
		// After 40 frames, the seeded class kills make the SMG class unlocked and SMG 2 available,
		// while SMG 3 and Pistol 1 stay locked.
		Play.Do("frames 40");
		Assert.Equal(1, PlayerPrefs.GetInt("SMG class unlocked"));
		Assert.True(Play.Weapon("SMG 2").IsAvailable);
		Assert.Equal(new[] { "SMG 1", "SMG 2", "AR 1", "Shotgun 1", "Shotgun 2", "Heavy 1", "Heavy 2", "Heavy 3" }, PlayerManager.Instance.AvailableWeaponList.Select(w => w.name));
		Assert.False(Play.Weapon("SMG 3").IsAvailable || Play.Weapon("Pistol 1").IsAvailable);
		// A locked weapon shows its partial progress in the bar's x scale; the SMG 3 value is
		// compared to three decimal places.
		Assert.Equal(0.25f, Play.Item("SMG 3").UnlockProgress.localScale.x, 3);
		Assert.Equal((0.75f, 0.5f), (Play.Item("AR 3").UnlockProgress.localScale.x, Play.Item("Shotgun 3").UnlockProgress.localScale.x));
		Assert.Equal("New SMG unlocked", Play.Text("InfoLabel"));
		// The Weapons achievement is reported only after unlockall, and then at 100.
		Assert.False(Social.Progress.ContainsKey("Weapons"));
		Play.Do("unlockall", "frames 40");
		Assert.True(Play.Weapon("Heavy 3").IsAvailable);
		Assert.Equal(100, Social.Progress["Weapons"]);
	}

	[Fact]
	public void BuyingAWeaponPaysEquipsLoadsAndSavesIt()
	{
		Play.Level(2, ("Player Score", 200));
		Play.OpenInShop("SMG 1", 1);
		Assert.Equal(("200$", "200$"), (Play.Text("CashText"), Play.Text("PriceText")));
		Play.Do("click BuyButton", "frames 1");
		// The 200 price leaves a score of 0 and counts 200 as spent in this level. The weapon
		// fills slot 1 with full ammo, its pref is set and the buy button is disabled.
		Assert.Equal((0, 200), (PlayerManager.Instance.CurrentScore, PlayerManager.Instance.MoneySpentInLevel));
		Assert.Same(Play.Weapon("SMG 1"), WeaponSelection.Instance.weaponSlots[1].ChildData);
		Assert.Equal("60 / 60", Play.Text("AmmoText"));
		Assert.Equal(1, PlayerPrefs.GetInt("SMG 1"));
		Assert.False(WeaponBuyMenu.Instance.buyButton.isEnabled);
	}

	[Fact]
	public void WithoutTheMoneyTheCashFlashesRedAndShowsAgain()
	{
		Play.Level(2, ("Player Score", 50));
		Play.OpenInShop("SMG 1", 1);
		Color cash = Play.Get<UILabel>("CashText").material.color;
		// At 50 the buy fails: the cash label turns red for fewer than 10 frames, and the weapon
		// is not equipped.
		Play.Do("click BuyButton", "frames 1");
		Assert.Equal(Color.red, Play.Get<UILabel>("CashText").material.color);
		Play.Do("frames 10");
		Assert.Equal(cash, Play.Get<UILabel>("CashText").material.color);
		Assert.DoesNotContain(Play.Weapon("SMG 1"), PlayerManager.Instance.EquipedWeaponList);
	}

	[Fact]
	public void BuyingIntoATakenSlotAsksToReplace()
	{
		Play.Level(2, ("Player Score", 1000), ("Pistol class unlocked", 1), ("PistolKills", 10));
		Play.OpenInShop("Pistol 2", 0);
		Assert.Equal((0.3f, 0.7f, 0.6f), (Play.Get<UISlider>("DamageBar").sliderValue, Play.Get<UISlider>("RateOfFireBar").sliderValue, Play.Get<UISlider>("AccuracyBar").sliderValue));
		Play.Do("click BuyButton");
		Assert.NotNull(Play.Find("ReplaceDialog"));
		// The replace dialog enables exactly one icon, the weapon already in the slot.
		UISprite shown = Assert.Single(WeaponBuyMenu.Instance.weaponIcons, s => s.enabled);
		Assert.Equal("icon Pistol 1", shown.spriteName);
		Play.Do("click ReplaceButton", "frames 1");
		Assert.Null(Play.Find("ReplaceDialog"));
		Assert.Equal(new[] { Play.Weapon("Pistol 2") }, PlayerManager.Instance.EquipedWeaponList);
		// Going from 1000 to 800 means Pistol 2 cost 200.
		Assert.Equal(800, PlayerManager.Instance.CurrentScore);
	}

	[Fact]
	public void PermaEquipStartsAPurchaseThenMakesThePaidWeaponTheStartWeapon()
	{
		Play.Level(2, ("Pistol class unlocked", 1), ("PistolKills", 10));
		Play.OpenInShop("Pistol 2", 0);
		Play.Do("click PermaEquipButton");
		Assert.Null(Play.Find("BuyPanel"));
		Assert.NotNull(Play.Find("PurchaseProgress"));
		Play.Do("frames 1");
		Assert.True(WeaponBuyMenu.Instance.MenuActive);
		Assert.Null(Play.Find("PurchaseProgress"));
		Assert.False(Play.Item("Pistol 2").GetPermaEquipable());

		// Deleting the saved flag before the last click checks that the flag is written again,
		// together with the new start weapon in slot 0.
		GoogleIAB.MarkPaid("perma_pistol_2");
		Play.Do("click PermaEquipButton", "frames 1");
		Assert.True(Play.Item("Pistol 2").GetPermaEquipable());
		PlayerPrefs.DeleteKey("Pistol 2PermaEquiped");
		Play.Do("click PermaEquipButton");
		Assert.Equal((false, true), (Play.Weapon("Pistol 1").AddOnStart, Play.Weapon("Pistol 2").AddOnStart));
		Assert.Same(Play.Weapon("Pistol 2"), WeaponSelection.Instance.weaponSlots[0].ChildData);
		Assert.Equal(1, PlayerPrefs.GetInt("Pistol 2PermaEquiped"));
	}

	[Fact]
	public void UnlockMenuBuysTheUnlockWhichSurvivesARestart()
	{
		Play.Level(2);
		Play.OpenInShop("SMG 3", 1);
		// The panel hides while the purchase runs and comes back a frame later when the purchase
		// fails.
		Play.Do("click UnlockButton");
		Assert.Null(Play.Find("UnlockPanel"));
		Play.Do("frames 1");
		Assert.NotNull(Play.Find("UnlockPanel"));
		Assert.False(Play.Weapon("SMG 3").IsAvailable);

		GoogleIAB.MarkPaid("unlock_smg_3");
		Play.Do("click UnlockButton", "frames 1");
		Assert.True(Play.Weapon("SMG 3").IsAvailable);
		Play.Do("click UnlockBackButton", "frames 30");
		Assert.Null(Play.Find("UnlockPanel"));
		Assert.Null(WeaponShopSelection.Instance.SelectedWeapon);
		// With this pref deleted, SMG 3 must still be available after a relaunch, so its
		// availability has to come from another saved record.
		PlayerPrefs.DeleteKey("SMG 3IsAvailable");
		Host.Launch(2);
		Play.Do("frames 1");
		Assert.True(Play.Weapon("SMG 3").IsAvailable);
	}

	[Fact]
	public void RestoreGrantsOwnedProductsAndGivesTheButtonBack()
	{
		Play.Level(0);
		GoogleIAB.MarkPaid("unlock_ar_2");
		GoogleIAB.MarkPaid("perma_heavy_1");
		// Restore disables its button until the next frame and grants only owned products, so AR 3
		// stays 0.
		Play.Do("frames 1", "click RestoreButton");
		Assert.False(MainMenu_Shop_Restore.Instance.Button.isEnabled);
		Assert.NotNull(Play.Find("RestoreProgress"));
		Play.Do("frames 1");
		Assert.True(MainMenu_Shop_Restore.Instance.Button.isEnabled);
		Assert.Null(Play.Find("RestoreProgress"));
		Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("AR 2_unlocked"), PlayerPrefs.GetInt("Heavy 1_perma_equipable"), PlayerPrefs.GetInt("AR 3_unlocked")));
	}
}
