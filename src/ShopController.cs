/*
 * Runs the shop screen: a carousel over four ship skins, where the first is always owned, plus a
 * remove-ads button. While the shop is enabled, a coroutine polls purchase flags and store prices
 * every quarter of a real second and redraws the carousel, so completed purchases show up without
 * further calls. Showing an owned ship also makes it the current ship, and the choose button only
 * starts purchases of unowned skins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
	public static string kProductIDRemoveAds = "com.galdatix.andromedaoverdrive.removeads";
	public static string kProductIDShipSkinTestarossa = "com.galdatix.andromedaoverdrive.shipskintestarossa";
	public static string kProductIDShipSkinUFO = "com.galdatix.andromedaoverdrive.shipskinufo";
	public static string kProductIDShipSkinXWing = "com.galdatix.andromedaoverdrive.shipskinxwing";    

	public PurchasesManager purchasesManager;
	public Text shipPriceText;
	public Text removeAdsPriceText;
	public Button removeAdsButton;
    public Button chooseShipButton;

    public GameObject ships;
    public GameObject shopShip1;
    public GameObject shopShip2;
	public GameObject shopShip3;
	public GameObject shopShip4;
    public PlayerController playerController;

    /// <summary>
    /// Carousel index from 0 to 3, where index 0 is shopShip1; it is seeded from
    /// gameVars["currentShip"] on enable.
    /// </summary>
    private int showingShip;

	/// <summary>
	/// Text shown until the first price lookup replaces it; these strings keep the last fetched
	/// price between polls.
	/// </summary>
	private string ship2PriceString = "...";
	private string ship3PriceString = "...";
	private string ship4PriceString = "...";
	private string removeAdsPriceString = "...";

	private void OnEnable()
	{
        showingShip = GameManager.instance.gameVars["currentShip"];
        ships.SetActive(true);
		// Stops any earlier polling loop so that re-enabling the shop does not leave two loops
		// running.
		StopAllCoroutines();
		StartCoroutine(UpdatingMenu());

		// StartCoroutine runs the loop's first pass before it returns, so this string has already
		// been refreshed by that pass.
		removeAdsPriceText.text = removeAdsPriceString;
	}

	/// <summary>
	/// Never exits by itself; it ends only when this component's coroutines are stopped.
	/// </summary>
	private IEnumerator UpdatingMenu()
	{
		while (true)
		{
			// An owned remove-ads purchase blanks the price and disables the button; otherwise the
			// price is fetched again on each pass.
			if (GameManager.instance.purchases.GetBool("RemoveAds"))
			{
				removeAdsPriceString = string.Empty;
				removeAdsButton.interactable = false;
			}
			else
			{
				removeAdsPriceString = purchasesManager.GetProductPrice(kProductIDRemoveAds);
				removeAdsButton.interactable = true;
			}

			removeAdsPriceText.text = removeAdsPriceString;

			// Prices of owned skins are not fetched again, because ShowShip shows no price for an
			// owned skin anyway.
			if (!GameManager.instance.purchases.GetBool("Testarossa"))
			{
                ship2PriceString = purchasesManager.GetProductPrice(kProductIDShipSkinTestarossa);
            }

			if (!GameManager.instance.purchases.GetBool("UFO"))
			{
				ship3PriceString = purchasesManager.GetProductPrice(kProductIDShipSkinUFO);
            }

			if (!GameManager.instance.purchases.GetBool("XWing"))
            {
                ship4PriceString = purchasesManager.GetProductPrice(kProductIDShipSkinXWing);
            }
			
			ShowShip();

            // The realtime wait keeps polling while Time.timeScale is 0, as it is during a pause.
            yield return new WaitForSecondsRealtime(0.25f);
		}
	}

	/// <summary>
	/// Wraps forward, so index 3 goes to 0.
	/// </summary>
	public void NextShip()
	{
        showingShip++;

        if (showingShip > 3)
		{
		    showingShip = 0;
		}

		ShowShip();
	}

	/// <summary>
	/// Wraps backward, so index 0 goes to 3.
	/// </summary>
	public void PreviousShip()
	{
        showingShip--;

		if (showingShip < 0)
		{
		    showingShip = 3;
		}

		ShowShip();
    }

	/// <summary>
	/// Hides all four models, shows the one at showingShip, and sets the price text and button from
	/// the purchase flags. Owned skins get an empty price and a disabled button, so the button only
	/// works for unowned skins.
	/// </summary>
	private void ShowShip()
	{
        bool wasBought = false;
		shipPriceText.text = string.Empty;

        shopShip1.SetActive(false);
        shopShip2.SetActive(false);
        shopShip3.SetActive(false);
        shopShip4.SetActive(false);

        switch (showingShip)
		{
			case 0:
                shopShip1.SetActive(true);                
                chooseShipButton.interactable = false;
                wasBought = true;
                break;
			case 1:
                shopShip2.SetActive(true);                

                if (GameManager.instance.purchases.GetBool("Testarossa"))
                {
                    chooseShipButton.interactable = false;
                    wasBought = true;
                }
                else
                {
                    chooseShipButton.interactable = true;
                    shipPriceText.text = ship2PriceString;
				}
                break;
			case 2:
                shopShip3.SetActive(true);             

                if (GameManager.instance.purchases.GetBool("UFO"))
                {
                    chooseShipButton.interactable = false;
                    wasBought = true;
                }
                else
                {
                    chooseShipButton.interactable = true;
					shipPriceText.text = ship3PriceString;
				}
                break;
			case 3:
                shopShip4.SetActive(true);

                if (GameManager.instance.purchases.GetBool("XWing"))
                {
                    chooseShipButton.interactable = false;
                    wasBought = true;
                }
                else
                {
                    chooseShipButton.interactable = true;
					shipPriceText.text = ship4PriceString;
				}
                break;
			default:
                break;			
		}

		// Landing on an owned ship selects it: with index 2 and UFO owned, currentShip becomes 2.
		// While the game is paused, the player model is also swapped at once.
		if (wasBought)
		{
            if (GameManager.instance.gameState == GameManager.GameState.PAUSED && playerController)
			{
                playerController.SwitchShipModel();
			}

            GameManager.instance.gameVars["currentShip"] = showingShip;
		}
    }

	/// <summary>
	/// Starts the purchase for the shown skin; index 0 has nothing to buy. The next poll of
	/// UpdatingMenu picks up any change in ownership.
	/// </summary>
	public void ChooseShip()
	{
		switch (showingShip)
		{
			case 0:
                break;
			case 1:
                purchasesManager.BuyShipSkinTestarossa();
                break;
			case 2:
                purchasesManager.BuyShipSkinUFO();
                break;
			case 3:
                purchasesManager.BuyShipSkinXWing();
                break;
			default:
				break;
		}
    }

	public void RemoveAds()
	{
		purchasesManager.BuyRemoveAds();
    }

	public void HideShips()
    {
        ships.SetActive(false);
    }

	/// <summary>
	/// Goods are restored through GameSparksManager, not through purchasesManager.
	/// </summary>
	public void RestorePurchases()
	{
		GameSparksManager.instance.RestoreGoods();
    }
}
