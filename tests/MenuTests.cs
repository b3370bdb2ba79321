// The menu's jobs, through scene 0 as example/ builds it.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MenuTests
{
	BB_menu menu;

	public MenuTests ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		Engine.LoadScene = Scenes.Load;
		Application.LoadLevel (0);
		Engine.Frame (0.25f);
		menu = Scenes.Menu;
	}

	[Fact]
	public void FirstStartSeedsOwnedBridgesOpenLevelsAndPricesAndShowsMoney ()
	{
		for (int location = 0; location < 3; location++)
		{
			Assert.Equal (1, PlayerPrefs.GetInt ("BridgeLock" + location + "_0"));
			Assert.Equal (0, PlayerPrefs.GetInt ("LevelStars" + location + "_0_0", 4));
			Assert.False (PlayerPrefs.HasKey ("BridgeLock" + location + "_1"));
		}
		Assert.Equal (1500, PlayerPrefs.GetInt ("BridgeCost0_1"));
		Assert.Equal (10000, PlayerPrefs.GetInt ("BridgeCost1_2"));
		Assert.Equal (12000, PlayerPrefs.GetInt ("BridgeCost2_2"));
		Assert.Equal ("0", menu.MoneyText.GetComponent<Text> ().text);
	}
}
