/*
 * Checks the shop and the paid continue. Ships are browsed with wraparound and paid ones bought
 * through the purchasing module, purchases are restored from the server, and an ad or the
 * remove-ads purchase lets a game-over run continue. Outcomes are set through static switches on
 * the purchasing and advertising classes (StandardPurchasingModule.paying,
 * Advertisement.showResult). Results are read from GameManager.instance.purchases, the saved
 * currentShip and the shop's controls.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : SceneTest
{
	static ShopController Shop { get { return GameScene.shop; } }

	static bool Purchased(string good)
	{
		return GameManager.instance.purchases.GetBool(good);
	}

	[Fact]
	public void ShipsBrowseWithWrapAndOnlyAPaidSkinIsOwnedAndEquipped()
	{
		Do("wait 10", "click Shop", "wait 0.5");
		Assert.True(Shop.shopShip1.activeSelf);
		// Ship 1 has no price text. Going back from it wraps to ship 4.
		Assert.Equal("", Shop.shipPriceText.text);
		Do("click PreviousShip");
		Assert.True(Shop.shopShip4.activeSelf);
		Assert.Equal("0.99 $", Shop.shipPriceText.text);
		// Two steps forward from ship 4 wrap through ship 1 to ship 2.
		Do("click NextShip", "click NextShip");
		Assert.True(Shop.shopShip2.activeSelf);
		Assert.Equal("0.99 $", Shop.shipPriceText.text);

		// While the purchasing module does not pay, choosing a paid ship neither buys nor equips
		// it.
		Do("click ChooseShip", "wait 0.5");
		Assert.False(Purchased("Testarossa"));
		Assert.Equal(0, Vars.GetInt("currentShip"));

		StandardPurchasingModule.paying = true;
		Do("click ChooseShip", "wait 0.5");
		Assert.True(Purchased("Testarossa"));
		Assert.Equal(1, Vars.GetInt("currentShip"));
		// Once equipped, the ship's choose button is disabled. Bought remove-ads disables its
		// button and clears its price.
		Assert.False(Shop.chooseShipButton.interactable);

		Assert.Equal("1.99 $", Shop.removeAdsPriceText.text);
		Do("click RemoveAds", "wait 0.5");
		Assert.True(Purchased("RemoveAds"));
		Assert.False(Shop.removeAdsButton.interactable);
		Assert.Equal("", Shop.removeAdsPriceText.text);

		Do("click CloseShop", "click NewGame", "wait 1");
		Assert.True(Game.player.GetComponent<PlayerController>().shipModel2.activeSelf);
		Assert.False(Game.player.GetComponent<PlayerController>().shipModel1.activeSelf);
	}

	[Fact]
	public void RestorePurchasesBringsBackWhatTheServerHolds()
	{
		StandardPurchasingModule.paying = true;
		// Two steps forward from ship 1 reach ship 3, which is bought here.
		Do("login Ann", "wait 10", "click Shop", "wait 0.5", "click NextShip", "click NextShip", "click ChooseShip", "wait 0.5");
		Assert.True(Purchased("UFO"));
		// The local record is wiped first, so only the restore can set it back. The never-bought
		// XWing must stay unowned.
		GameManager.instance.purchases.SetBool("UFO", false);
		Vars.SetInt("currentShip", 0);
		Do("click RestorePurchases", "wait 0.5");
		Assert.True(Purchased("UFO"));
		Assert.False(Purchased("XWing"));
	}

	static void GameOver()
	{
		StartRun();
		Game.player.GetComponent<HealthManager>().ReduceHealth(100);
		Do("wait 2");
		Assert.True(Shown("GameOverMenu"));
	}

	[Fact]
	public void AFinishedAdContinuesTheRunWithALifeLessASkippedOneDoesNot()
	{
		GameOver();
		int field = GameManager.instance.obstacleType;
		Powers.powerCharge.SetFloat("3", 0.5f);
		AudioSource music = Game.GetComponent<AudioSource>();
		AudioClip clip = music.clip;
		float time = music.time;
		Advertisement.showResult = ShowResult.Skipped;
		// A skipped ad leaves the game-over menu up with lives unchanged at 3.
		Do("click Continue", "wait 0.1");
		Assert.True(Shown("GameOverMenu"));
		Assert.Equal(3, Vars.GetInt("lives"));

		Advertisement.showResult = ShowResult.Finished;
		Do("click Continue", "wait 0.5");
		Assert.Equal(GameManager.GameState.PLAYING, GameManager.instance.gameState);
		Assert.Equal(2, Vars.GetInt("lives"));
		// A finished ad continues the same run: one life fewer, the same obstacle field, the power
		// charge kept, and the same music clip resumed within a second of where it stopped.
		Assert.Equal(field, GameManager.instance.obstacleType);
		Assert.Equal(0.5f, Powers.powerCharge.GetFloat("3"));
		music = Game.GetComponent<AudioSource>();
		Assert.Same(clip, music.clip);
		Assert.InRange(music.time, time, time + 1);

		// With ads removed, no ad is needed.
		Do("wait 3");
		Game.player.GetComponent<HealthManager>().ReduceHealth(100);
		GameManager.instance.purchases.SetBool("RemoveAds", true);
		// With RemoveAds owned, even a failed ad lets the run continue, and lives drop from 2 to
		// 1.
		Advertisement.showResult = ShowResult.Failed;
		Do("wait 2", "click Continue", "wait 0.5");
		Assert.Equal(GameManager.GameState.PLAYING, GameManager.instance.gameState);
		Assert.Equal(1, Vars.GetInt("lives"));
	}
}
