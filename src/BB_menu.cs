/*
 * Runs the location, bridge and level selection menu and keeps progress in PlayerPrefs under
 * BridgeLock, BridgeCost and LevelStars keys suffixed with location, bridge and level indexes.
 * Start seeds first-run unlocks and prices and caches money. Choosing a location lays out bridge
 * buttons. Tapping a locked bridge tries to buy it, tapping an unlocked one opens its levels, and
 * choosing a level stores the choice and loads scene location plus one. A LevelStars value of 4
 * marks a locked level.
 */
using UnityEngine;
using UnityEngine.UI;

public class BB_menu : MonoBehaviour 
{
	public Sprite[] Stars;
	public Sprite Locked;
	public Sprite Open;

	public GameObject[] UI_Locations;
	public GameObject[] UI_Bridges;
	public GameObject[] UI_Levels;
	public GameObject[] UI_BridgeCost;

	private int ChosenLocation = 0;
	private int ChosenBridge = 0;
	private int ChosenLevel = 0;

	private int i;
	private int MaxBridges;
	private int MaxLevels;

	private int money;

	public GameObject MoneyText;

	public GameObject BridgePanel;
	public GameObject LevelsPanel;
	public GameObject LoadingAdsPanel;

	public GameObject RewardPrefab;

	/// <summary>
	/// Unlocks bridges 0 to 4 of location 0 and 0 to 2 of locations 1 and 2, and sets 3 stars on a
	/// fixed list of levels across all three locations.
	/// </summary>
	public void ForTestPurposes()
	{
		PlayerPrefs.SetInt ("BridgeLock0_0", 1);
		PlayerPrefs.SetInt ("BridgeLock0_1", 1);
		PlayerPrefs.SetInt ("BridgeLock0_2", 1);
		PlayerPrefs.SetInt ("BridgeLock0_3", 1);
		PlayerPrefs.SetInt ("BridgeLock0_4", 1);

		PlayerPrefs.SetInt ("BridgeLock1_0", 1);
		PlayerPrefs.SetInt ("BridgeLock1_1", 1);
		PlayerPrefs.SetInt ("BridgeLock1_2", 1);

		PlayerPrefs.SetInt ("BridgeLock2_0", 1);
		PlayerPrefs.SetInt ("BridgeLock2_1", 1);
		PlayerPrefs.SetInt ("BridgeLock2_2", 1);

		//location 0
		// b 0
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 0 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 0 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 0 +"_"+ 2, 3);

		// b 1
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 1 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 1 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 1 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 1 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 1 +"_"+ 4, 3);

		// b 2
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 2 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 2 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 2 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 2 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 2 +"_"+ 4, 3);

		// b 3
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 3 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 3 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 3 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 3 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 3 +"_"+ 4, 3);

		// b 4
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 4, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 5, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 6, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 7, 3);
		PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 4 +"_"+ 8, 3);

		// location 1
		// b 0
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 0 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 0 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 0 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 0 +"_"+ 3, 3);

		// b 1
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 4, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 5, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 1 +"_"+ 6, 3);

		// b 2
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 4, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 5, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 6, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 7, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 8, 3);
		PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 2 +"_"+ 9, 3);

		// location 2 
		// b 0
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 4, 3);

		// b 1
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 1 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 1 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 1 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 1 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 1 +"_"+ 4, 3);

		// b 2
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 2 +"_"+ 0, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 2 +"_"+ 1, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 2 +"_"+ 2, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 2 +"_"+ 3, 3);
		PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 2 +"_"+ 4, 3);
	}

	void Start ()
	{
		// A missing first unlock key marks a first run. Only then are the first bridge and first
		// level of each location opened and the prices written, so later runs keep purchases.
		if (!PlayerPrefs.HasKey ("BridgeLock0_0")) 
		{
			PlayerPrefs.SetInt ("BridgeLock0_0", 1);

			PlayerPrefs.SetInt ("BridgeLock1_0", 1);

			PlayerPrefs.SetInt ("BridgeLock2_0", 1);
			
			
			//location 0
			
			PlayerPrefs.SetInt ("LevelStars" + 0 +"_"+ 0 +"_"+ 0, 0);

			
			// location 1
			
			PlayerPrefs.SetInt ("LevelStars" + 1 +"_"+ 0 +"_"+ 0, 0);

			// location 2
			
			PlayerPrefs.SetInt ("LevelStars" + 2 +"_"+ 0 +"_"+ 0, 0);
				
			PlayerPrefs.SetInt("BridgeCost0_0", 0);
			PlayerPrefs.SetInt ("BridgeCost0_1", 1500);
			PlayerPrefs.SetInt ("BridgeCost0_2", 4000);
			PlayerPrefs.SetInt ("BridgeCost0_3", 8000);
			PlayerPrefs.SetInt ("BridgeCost0_4", 12000);

			PlayerPrefs.SetInt("BridgeCost1_0", 0);
			PlayerPrefs.SetInt ("BridgeCost1_1", 6000);
			PlayerPrefs.SetInt ("BridgeCost1_2", 10000);

			PlayerPrefs.SetInt("BridgeCost2_0", 0);
			PlayerPrefs.SetInt ("BridgeCost2_1", 8000);
			PlayerPrefs.SetInt ("BridgeCost2_2", 12000);
		}

		// money is a local copy, and each change made here is written back to the money key. The
		// mission scene's Win adds to the stored key, which the next Start reads again.
		money = PlayerPrefs.GetInt ("money");
	}
	

	void Update ()
	{
		// Refreshed every frame so purchases and rewards show at once.
		MoneyText.GetComponent<Text>().text = money.ToString();
	}

	/// <summary>
	/// Adds 500 to the cached money and writes it straight to PlayerPrefs, so other scenes read the
	/// new total.
	/// </summary>
	public void EarnSomeMoney()
	{
		money += 500;
		
		PlayerPrefs.SetInt ("money", money);
		LANRIDORFlurry.Instance.pSetEventStr ("Reward was given");
	}

	/// <summary>
	/// The panel is hidden through Invoke by method name after 3 seconds of scaled time, so
	/// renaming HideLoadingAdsPanel stops the hide.
	/// </summary>
	public void ButtonReward()
	{
		LoadingAdsPanel.SetActive (true);
		Instantiate (RewardPrefab);
		
		Invoke ("HideLoadingAdsPanel", 3f);
	}
	
	void HideLoadingAdsPanel()
	{
		LoadingAdsPanel.SetActive (false);
	}
	// selectors

	public void Butt_SelectLocation (int location)
	{
		ChosenLocation = location;
			ArrangeBridges ();

		LANRIDORFlurry.Instance.pSetEventKeyVal ("Tap select location", location.ToString());
	}

	/// <summary>
	/// A missing lock key reads as 0, meaning locked, and a missing cost reads as 0. With enough
	/// money, a purchase sets the lock to 1, opens level 0 with stars 0, deducts the price and
	/// stores the new total. A second tap on the now unlocked bridge opens its levels. The
	/// trying-to-buy event goes out on every tap of a locked bridge, whether or not the purchase
	/// succeeded.
	/// </summary>
	public void Butt_SelectBridge (int bridge)
	{
		if(PlayerPrefs.GetInt ("BridgeLock" + ChosenLocation + "_" + bridge, 0) == 0)
		{
			// buy bridge 
			
			if(money >= PlayerPrefs.GetInt ("BridgeCost" + ChosenLocation + "_" + bridge, 0))
			{
				PlayerPrefs.SetInt ("BridgeLock" + ChosenLocation + "_" + bridge, 1);
				PlayerPrefs.SetInt ("LevelStars" + ChosenLocation + "_" + bridge + "_" + 0, 0);
				
				money -= PlayerPrefs.GetInt ("BridgeCost" + ChosenLocation + "_" + bridge, 0);
				
				PlayerPrefs.SetInt ("money", money);

				ArrangeBridges ();
				LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Succesfully buy bridge (location, bridge)", ChosenLocation.ToString(), bridge.ToString());
			}
			LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Trying to buy bridge (location, bridge)", ChosenLocation.ToString(), bridge.ToString());
		}
		else
		{
			ChosenBridge = bridge;
			
			BridgePanel.SetActive (false);
			LevelsPanel.SetActive (true);
			ArrangeLevels ();
			LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Select bridge (location, bridge)", ChosenLocation.ToString(), bridge.ToString());
		}
	
	}
	
	/// <summary>
	/// The scene index is location plus one, so location 1 loads scene 2, the scene the winter
	/// mission manager reloads.
	/// </summary>
	public void Butt_SelectLevel(int level)
	{
		ChosenLevel = level;
		
		PlayerPrefs.SetInt ("ChosenLocation", ChosenLocation);
		PlayerPrefs.SetInt ("ChosenBridge", ChosenBridge);
		PlayerPrefs.SetInt ("ChosenLevel", ChosenLevel);
		
		Application.LoadLevel(ChosenLocation +1);
	}

	/// <summary>
	/// Location 0 shows five bridge buttons 120 units apart, centred on 0. Other locations hide
	/// slots 3 and 4 and centre the first three. The loop still visits all five slots, so
	/// UI_Bridges and UI_BridgeCost need five entries. For a locked bridge, child 1 of the button
	/// is shown along with its price.
	/// </summary>
	void ArrangeBridges()
	{
		if(ChosenLocation == 0)
		{
			UI_Bridges[3].SetActive (true);
			UI_Bridges[4].SetActive (true);

			UI_Bridges[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-240, 0f);
			UI_Bridges[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, 0f);
			UI_Bridges[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0f);
			UI_Bridges[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 0f);
			UI_Bridges[4].GetComponent<RectTransform>().anchoredPosition = new Vector2(240, 0f);

		}
		else
		{
			UI_Bridges[3].SetActive (false);
			UI_Bridges[4].SetActive (false);
			UI_Bridges[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, 0f);
			UI_Bridges[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0f);
			UI_Bridges[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 0f);
		}

		for(int i=0; i < 5; i++)
		{
			if(PlayerPrefs.GetInt("BridgeLock" + ChosenLocation + "_" + i, 0) == 0)
			{
				UI_Bridges[i].transform.GetChild(1).gameObject.SetActive (true);
				UI_BridgeCost[i].SetActive (true);
				UI_BridgeCost[i].GetComponent<Text>().text = "$" + PlayerPrefs.GetInt("BridgeCost" + ChosenLocation + "_" + i);
				
			}
			else
			{
				UI_Bridges[i].transform.GetChild(1).gameObject.SetActive (false);
				UI_BridgeCost[i].SetActive (false);
				UI_Bridges[i].GetComponent<Button>().interactable = true;
			}


		
		}
	}

	/// <summary>
	/// MaxLevels comes from a fixed table per location and bridge, and an unmatched pair keeps the
	/// previous value. Each level without a stars key gets 4, so every level of the bridge has a
	/// key afterwards, which the mission scene relies on to find a next level.
	/// </summary>
	void ArrangeLevels()
	{
		if(ChosenLocation == 0)
		{
			if(ChosenBridge == 0)
			{
				MaxLevels = 3;
			}
			if(ChosenBridge == 1)
			{
				MaxLevels = 5;
			}
			if(ChosenBridge == 2)
			{
				MaxLevels = 5;
			}
			if(ChosenBridge == 3)
			{
				MaxLevels = 5;
			}
			if(ChosenBridge == 4)
			{
				MaxLevels = 9;
			}
		}


		if(ChosenLocation == 1)
		{
			if(ChosenBridge == 0)
			{
				MaxLevels = 4;
			}
			if(ChosenBridge == 1)
			{
				MaxLevels = 7;
			}
			if(ChosenBridge == 2)
			{
				MaxLevels = 10;
			}
		}

		if(ChosenLocation == 2)
		{
			if(ChosenBridge == 0)
			{
				MaxLevels = 5;
			}
			if(ChosenBridge == 1)
			{
				MaxLevels = 5;
			}
			if(ChosenBridge == 2)
			{
				MaxLevels = 5;
			}
		}

	
		EnableLevels (MaxLevels);

		for(int i=0; i < MaxLevels; i++)
		{
			if(!PlayerPrefs.HasKey("LevelStars" + ChosenLocation + "_" + ChosenBridge + "_" + i))
			{
				PlayerPrefs.SetInt("LevelStars" + ChosenLocation + "_" + ChosenBridge + "_" + i, 4);
			}

			// A value of 4 shows child 2 and disables the button.
			if(PlayerPrefs.GetInt("LevelStars" + ChosenLocation + "_" + ChosenBridge + "_" + i, 4) == 4)
			{
				UI_Levels[i].transform.GetChild(2).gameObject.SetActive (true);
				UI_Levels[i].GetComponent<Button>().interactable = false;
			}
			else
			{
				UI_Levels[i].transform.GetChild(2).gameObject.SetActive (false);
				UI_Levels[i].GetComponent<Button>().interactable = true;
			}
		}

		// Up to six levels sit in one centred row, 120 apart, at x = (2i - (MaxLevels - 1)) * 60.
		// For 5 levels that gives -240, -120, 0, 120 and 240.
		if(MaxLevels < 7)
		{
			for(int i = 0; i < MaxLevels; i++)
			{
				UI_Levels[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((i*2-(MaxLevels -1))*60f, 0);
			}
		}
		else
		{
			// Seven or more levels use two rows. The first five sit at y 50, from -240 to 240. The
			// rest sit at y -90, centred by MaxLevels - 6, so with 9 levels, levels 5 to 8 land at
			// -180, -60, 60 and 180.
			for(int i = 0; i < 5; i++)
			{
				UI_Levels[i].GetComponent<RectTransform>().anchoredPosition = new Vector2((i*2-4)*60f, 50);
			}

			for(int i = 5; i < MaxLevels; i++)
			{
				UI_Levels[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(((i-5)*2-(MaxLevels -6f))*60f, -90f);
			}
		}
	}

	/// <summary>
	/// Walks ten slots, so UI_Levels needs at least ten entries. Slots from MaxLvl upward are
	/// hidden.
	/// </summary>
	void EnableLevels(int MaxLvl)
	{
		for(int i=0; i < 10; i++)
		{
			if(i < MaxLvl)
			{
				UI_Levels[i].SetActive (true);
			}
			else
			{
				UI_Levels[i].SetActive (false);
			}
		}
	}
}
