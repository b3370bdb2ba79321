// Tests of the menu, through scene 0 as example/ builds it.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
	BB_menu menu;

	public MenuTests ()
	{
		Load (0);
		menu = Scenes.Menu;
	}

	/// <summary>
	/// A frame runs first so that the menu has written the current money.
	/// </summary>
	string Money ()
	{
		Program.Frames (0.25f);
		return menu.MoneyText.GetComponent<Text> ().text;
	}

	/// <summary>
	/// Child 1 is a bridge's lock and child 2 a level's lock, following the order BuildMenu gives.
	/// </summary>
	static bool Shown (GameObject button, int child)
	{
		return button.transform.GetChild (child).gameObject.activeSelf;
	}

	[Fact]
	public void FirstStartSeedsOwnedBridgesOpenLevelsAndPricesAndShowsMoney ()
	{
		// The default of 4 means a missing key would read as locked, so reading 0 shows the first
		// level was stored open.
		for (int location = 0; location < 3; location++)
		{
			Assert.Equal (1, PlayerPrefs.GetInt ("BridgeLock" + location + "_0"));
			Assert.Equal (0, PlayerPrefs.GetInt ("LevelStars" + location + "_0_0", 4));
			Assert.False (PlayerPrefs.HasKey ("BridgeLock" + location + "_1"));
		}
		Assert.Equal (1500, PlayerPrefs.GetInt ("BridgeCost0_1"));
		Assert.Equal (10000, PlayerPrefs.GetInt ("BridgeCost1_2"));
		Assert.Equal (12000, PlayerPrefs.GetInt ("BridgeCost2_2"));
		Assert.Equal ("0", Money ());
	}

	[Fact]
	public void LaterStartKeepsWhatWasSaved ()
	{
		// The values are set before the reload, and keeping them shows that seeding does not
		// overwrite keys that already exist.
		PlayerPrefs.SetInt ("BridgeCost0_1", 7);
		PlayerPrefs.SetInt ("money", 900);
		Load (0);
		menu = Scenes.Menu;
		Assert.Equal (7, PlayerPrefs.GetInt ("BridgeCost0_1"));
		Assert.Equal ("900", Money ());
	}

	[Fact]
	public void SelectLocationPlacesBridgesAndShowsLocksAndPrices ()
	{
		menu.Butt_SelectLocation (0);
		// Location 0 shows all five bridges 120 apart around 0; location 1 shows three at -120, 0
		// and 120 and hides the rest.
		Assert.Equal (new float[] { -240, -120, 0, 120, 240 }, menu.UI_Bridges.Select (b => b.GetComponent<RectTransform> ().anchoredPosition.x));
		Assert.All (menu.UI_Bridges, b => Assert.True (b.activeSelf));

		menu.Butt_SelectLocation (1);
		Assert.Equal (new float[] { -120, 0, 120 }, menu.UI_Bridges.Take (3).Select (b => b.GetComponent<RectTransform> ().anchoredPosition.x));
		Assert.False (menu.UI_Bridges[3].activeSelf || menu.UI_Bridges[4].activeSelf);
		Assert.False (Shown (menu.UI_Bridges[0], 1) || menu.UI_BridgeCost[0].activeSelf);
		Assert.True (Shown (menu.UI_Bridges[1], 1) && menu.UI_BridgeCost[1].activeSelf);
		// The price of bridge 1 in location 1 is shown with a dollar sign.
		Assert.Equal ("$6000", menu.UI_BridgeCost[1].GetComponent<Text> ().text);
	}

	[Fact]
	public void SelectingAnUnownedBridgeBuysItOnlyWithEnoughMoney ()
	{
		menu.Butt_SelectLocation (0);
		// One reward, 500, is below the 1500 price of bridge 1, so nothing is bought.
		menu.EarnSomeMoney ();
		menu.Butt_SelectBridge (1);
		Assert.Equal (0, PlayerPrefs.GetInt ("BridgeLock0_1"));
		Assert.Equal ("500", Money ());

		// Three rewards make exactly 1500, so the purchase goes through and leaves 0 money.
		menu.EarnSomeMoney ();
		menu.EarnSomeMoney ();
		menu.Butt_SelectBridge (1);
		Assert.Equal (1, PlayerPrefs.GetInt ("BridgeLock0_1"));
		// Buying opens the bridge's first level, changing its stars from 4 to 0.
		Assert.Equal (0, PlayerPrefs.GetInt ("LevelStars0_1_0", 4));
		Assert.False (Shown (menu.UI_Bridges[1], 1));
		Assert.Equal (0, PlayerPrefs.GetInt ("money", -1));
		Assert.Equal ("0", Money ());
		// After a purchase the bridge panel stays up instead of switching to the levels.
		Assert.True (menu.BridgePanel.activeSelf);
	}

	[Fact]
	public void SelectingAnOwnedBridgeShowsItsLevelsLockedAndInRows ()
	{
		menu.Butt_SelectLocation (0);
		menu.Butt_SelectBridge (0);
		Assert.True (menu.LevelsPanel.activeSelf);
		Assert.False (menu.BridgePanel.activeSelf);
		// Bridge 0 of location 0 has three levels; only level 0 is open, and level 2 shows its
		// lock with its button off.
		Assert.Equal (3, menu.UI_Levels.Count (l => l.activeSelf));
		Assert.False (Shown (menu.UI_Levels[0], 2));
		Assert.True (menu.UI_Levels[0].GetComponent<Button> ().interactable);
		Assert.Equal (4, PlayerPrefs.GetInt ("LevelStars0_0_1"));
		Assert.True (Shown (menu.UI_Levels[2], 2));
		Assert.False (menu.UI_Levels[2].GetComponent<Button> ().interactable);
		Assert.Equal (new float[] { -120, 0, 120 }, menu.UI_Levels.Take (3).Select (l => l.GetComponent<RectTransform> ().anchoredPosition.x));

		// Marking bridge 4 owned shows its nine levels in two rows: five at y 50 spaced 120 apart,
		// then four at y -90 shifted by 60.
		PlayerPrefs.SetInt ("BridgeLock0_4", 1);
		menu.Butt_SelectBridge (4);
		Assert.Equal (9, menu.UI_Levels.Count (l => l.activeSelf));
		Vector2[] at = menu.UI_Levels.Take (9).Select (l => l.GetComponent<RectTransform> ().anchoredPosition).ToArray ();
		Assert.Equal (new float[] { -240, -120, 0, 120, 240, -180, -60, 60, 180 }, at.Select (p => p.x));
		Assert.Equal (new float[] { 50, 50, 50, 50, 50, -90, -90, -90, -90 }, at.Select (p => p.y));
	}

	[Fact]
	public void SelectingALevelSavesTheChoiceAndLoadsTheLocation ()
	{
		menu.Butt_SelectLocation (1);
		menu.Butt_SelectBridge (0);
		// Location 1 is the winter one, so choosing a level saves the choice and loads scene 2.
		menu.Butt_SelectLevel (2);
		Assert.Equal (1, PlayerPrefs.GetInt ("ChosenLocation"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ChosenBridge", -1));
		Assert.Equal (2, PlayerPrefs.GetInt ("ChosenLevel"));
		Assert.Equal (2, Application.loadedLevel);
	}

	[Fact]
	public void RewardShowsTheAdForThreeSecondsAndEarnsMoney ()
	{
		menu.ButtonReward ();
		Assert.True (menu.LoadingAdsPanel.activeSelf);
		// The copy of RewardPrefab keeps the name, so two objects share it.
		Assert.Equal (2, Engine.objects.Count (o => o.name == "RewardPrefab"));
		Program.Frames (2.75f);
		Assert.True (menu.LoadingAdsPanel.activeSelf);
		Program.Frames (0.25f);
		Assert.False (menu.LoadingAdsPanel.activeSelf);

		menu.EarnSomeMoney ();
		Assert.Equal (500, PlayerPrefs.GetInt ("money"));
		Assert.Equal ("500", Money ());
	}

	[Fact]
	public void ForTestPurposesOwnsEveryBridgeWithEveryLevelAtThreeStars ()
	{
		menu.ForTestPurposes ();
		// Location 0 has five bridges and locations 1 and 2 have three each. The level loop stops
		// at the first hidden button, and the panels are reset by hand because choosing an owned
		// bridge hides the bridge panel.
		int[] bridges = { 5, 3, 3 };
		for (int location = 0; location < 3; location++)
		{
			menu.Butt_SelectLocation (location);
			for (int bridge = 0; bridge < bridges[location]; bridge++)
			{
				menu.Butt_SelectBridge (bridge);
				Assert.True (menu.LevelsPanel.activeSelf);
				for (int level = 0; level < 10 && menu.UI_Levels[level].activeSelf; level++)
				{
					Assert.Equal (3, PlayerPrefs.GetInt ("LevelStars" + location + "_" + bridge + "_" + level));
				}
				menu.BridgePanel.SetActive (true);
				menu.LevelsPanel.SetActive (false);
			}
		}
	}
}
