using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Core;

/// <summary>
/// Signs the player in to the game server with the device's social account and keeps the
/// leaderboard rows between scene loads; it sits on the persistent GameManager object.
/// </summary>
public class GameSparksManager : MonoBehaviour
{
	public static GameSparksManager instance = null;

	// Stays true until a sign-in succeeds; scores are sent only for signed-in players.
	public bool anonymous = true;

	// Leaderboard rows cached by LeaderboardManager, so a reloaded scene shows them at once.
	public string playerRank;
	public string playerScore;
	public string line1Rank;
	public string line1Name;
	public string line1Score;
	public string line2Rank;
	public string line2Name;
	public string line2Score;
	public string line3Rank;
	public string line3Name;
	public string line3Score;
	public string line4Rank;
	public string line4Name;
	public string line4Score;
	public string line5Rank;
	public string line5Name;
	public string line5Score;
	public string line6Rank;
	public string line6Name;
	public string line6Score;
	public string line7Rank;
	public string line7Name;
	public string line7Score;
	public string line8Rank;
	public string line8Name;
	public string line8Score;
	public string line9Rank;
	public string line9Name;
	public string line9Score;
	public string line10Rank;
	public string line10Name;
	public string line10Score;

	void Awake()
	{
		// A duplicate is left to the GameManager object, which destroys itself.
		if (instance == null)
			instance = this;
	}

	/// <summary>
	/// Runs once, on the first load; GameController.StartingMenu signs in again on later loads.
	/// </summary>
	void Start()
	{
		AuthenticateInSocial();
	}

	public void AuthenticateInSocial()
	{
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				new DeviceAuthenticationRequest()
					.SetDisplayName(Social.localUser.userName)
					.Send((response) => {
						if (!response.HasErrors) {
							anonymous = false;
							// The server marks the day's first sign-in; DailyPowerup hands out the bonus.
							if (response.ScriptData != null && response.ScriptData.GetBoolean("dailyBonus") == true) {
								GameManager.instance.gameVars.SetBool("dailyBonus", true);
							}
						} else {
							Debug.LogError("Error authenticating player... \n "+response.Errors.JSON);
						}
					});
			} else {
				Debug.Log("Social sign-in failed, playing anonymously");
			}
		});
	}

	/// <summary>
	/// Goods on the server are named by the shop's product ids; each one held sets its purchase flag.
	/// </summary>
	public void RestoreGoods()
	{
		new AccountDetailsRequest().Send((response) => {
			if (!response.HasErrors) {
				RestoreGood(response.VirtualGoods, ShopController.kProductIDRemoveAds, "RemoveAds");
				RestoreGood(response.VirtualGoods, ShopController.kProductIDShipSkinTestarossa, "Testarossa");
				RestoreGood(response.VirtualGoods, ShopController.kProductIDShipSkinUFO, "UFO");
				RestoreGood(response.VirtualGoods, ShopController.kProductIDShipSkinXWing, "XWing");
			} else {
				Debug.LogError("Error restoring goods... \n "+response.Errors.JSON);
			}
		});
	}

	void RestoreGood(GSData goods, string productID, string purchase)
	{
		if (goods != null && goods.GetNumber(productID) > 0) {
			GameManager.instance.purchases.SetBool(purchase, true);
		}
	}
}
