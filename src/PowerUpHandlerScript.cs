/*
 * Runs the power-up shop. Start clears every power-up flag in PlayerPrefs, then loads and shows
 * the saved coin total. Purchase spends coins, saves the new total and the item's flag, and hides
 * the bought button's first child. If coins are short, it shows warningPanel instead. The
 * remaining methods close the warning, request ads, or load scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PowerUpHandlerScript : MonoBehaviour
{
	public Text coinsText;
	public GameObject warningPanel;
	public GameObject loading;
	public GameObject[] powerUpBtns;
	public int totalCoins;

	void Start ()
	{
		ResetPowerUps ();
		totalCoins = PlayerPrefs.GetInt ("TotalCoins", 0);
		UpdateCoins ();
	}

	void ResetPowerUps ()
	{
		PlayerPrefs.SetInt ("PowerupHealth", 0);
		PlayerPrefs.SetInt ("PowerupGrenade", 0);
		PlayerPrefs.SetInt ("PowerupMissile", 0);
		PlayerPrefs.SetInt ("PowerupArmor", 0);
	}

	public void UpdateCoins ()
	{
		coinsText.text = totalCoins.ToString ();
	}

	public void Purchase (string item)
	{
		// item holds a name, a cost and a 1-based button index separated by spaces. For example,
		// "Grenade 50 2" costs 50, sets PowerupGrenade and uses powerUpBtns[1].
		string[] itemName = item.Split (' ');
		string thisItem = itemName [0];
		int itemCost = Int32.Parse (itemName [1]);
		int itemIndex = Int32.Parse (itemName [2]);

		if (totalCoins >= itemCost) {
			totalCoins -= itemCost;
			PlayerPrefs.SetInt ("TotalCoins", totalCoins);
			// The key is "Powerup" plus the name, the key that ResetPowerUps sets back to 0.
			PlayerPrefs.SetInt ("Powerup" + thisItem, 1);
			UpdateCoins ();
			powerUpBtns [itemIndex - 1].transform.GetChild (0).gameObject.SetActive (false);

		} else {
			warningPanel.SetActive (true);
		}
	}

	public void OkPressed ()
	{
		warningPanel.SetActive (false);
	}

	public void WatchRewardedVideo ()
	{
		ConsoliAds.Instance.ShowRewardedVideo (6);
	}

	public void BacktoLevelSelect ()
	{
		SceneManager.LoadScene ("LevelSelect");
	}

	public void StartGame ()
	{
		loading.SetActive (true);
		// A saved level of 1, or no saved level, loads Level1; any other value loads MainGame.
		if (PlayerPrefs.GetInt ("level", 1).Equals (1)) {
			SceneManager.LoadScene ("Level1");
		} else {
			SceneManager.LoadScene ("MainGame");
		}
		ConsoliAds.Instance.ShowInterstitial (2);
	}
}
