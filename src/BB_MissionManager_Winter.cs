/*
 * Runs one piece-placing mission. Start reads the chosen bridge and level, InitializeMission picks
 * that level's pieces and crane spawn point, marks the first piece red and spawns a carried copy,
 * and each PiecePlaced call advances to the next piece until Win records progress and pauses time.
 * Button handlers set Time.timeScale back to 1 before loading a scene, because the value carries
 * across scene loads.
 */
using UnityEngine;

public class BB_MissionManager_Winter : MonoBehaviour 
{
	public Texture RedTexture;
	// mission 0 
	public GameObject[] Mission_0_0;
	public GameObject[] Mission_0_1;
	public GameObject[] Mission_0_2;
	public GameObject[] Mission_0_3;
	// mission 1
	public GameObject[] Mission_1_0;
	public GameObject[] Mission_1_1;
	public GameObject[] Mission_1_2;
	public GameObject[] Mission_1_3;
	public GameObject[] Mission_1_4;
	public GameObject[] Mission_1_5;
	public GameObject[] Mission_1_6;
	// mission 2
	public GameObject[] Mission_2_0;
	public GameObject[] Mission_2_1;
	public GameObject[] Mission_2_2;
	public GameObject[] Mission_2_3;
	public GameObject[] Mission_2_4;
	public GameObject[] Mission_2_5;
	public GameObject[] Mission_2_6;
	public GameObject[] Mission_2_7;
	public GameObject[] Mission_2_8;
	public GameObject[] Mission_2_9;

	// all pieces
	public GameObject[] Targets;
	public GameObject SinglePiece;
	// spawn places
	public Transform[] CraneSpawnPoints;
	private int SpawnPlaceIndex = 0;
	//Crane
	public GameObject Crane;


	// bridge numbers
	private int CurrentBridge = 0;
	private int CurrentLevel = 0;


	public int CurrentTarget = 0;

	public GameObject WinPanel;
	public GameObject GreetingsPanel;

	private int i;

	void Start ()
	{ 
		CurrentBridge = PlayerPrefs.GetInt ("ChosenBridge");
		CurrentLevel = PlayerPrefs.GetInt ("ChosenLevel");
		InitializeMission();
	}

	void Update ()
	{
	
	}

	/// <summary>
	/// With 3 targets and CurrentTarget 2, a call hides target 2 and moves to 3. Since that equals
	/// the length, it calls Win. Any later call takes the else branch and calls Win again.
	/// </summary>
	public void PiecePlaced()
	{
		if(CurrentTarget < Targets.Length)
		{
			Targets[CurrentTarget].SetActive(false);
			CurrentTarget ++;

			if(CurrentTarget == Targets.Length)
			{
				Win ();
			}
			else
			{
				Targets[CurrentTarget].SetActive(true);
				
				// Cloned before the red texture, layer 14 and trigger are applied below, so the
				// carried copy keeps its own material, layer and solid collider while the slot
				// becomes a marker.
				SinglePiece = Instantiate(Targets[CurrentTarget], Crane.transform.position, Targets[CurrentTarget].transform.rotation);


				Bounds b = SinglePiece.GetComponent<MeshFilter>().mesh.bounds;
				SinglePiece.transform.Translate(-b.center*0.0075f, Space.Self);

				SinglePiece.transform.Translate(Crane.transform.up*15 + Vector3.up*3, Space.World);
		

				Targets[CurrentTarget].GetComponent<Renderer>().material.mainTexture = RedTexture;
				// Layer 14 is what BB_TowerCraneControls detects in its downward ray from the
				// crane.
				Targets[CurrentTarget].layer = 14;
				Targets[CurrentTarget].GetComponent<Collider>().isTrigger = true;
			}
		}
		else
		{
			Win ();
		}
	}

	/// <summary>
	/// Gives this level 3 stars and 500 money, then unlocks what follows. A stars value of 4 marks
	/// a locked level in the menu, so the next level of this bridge goes from 4 to 0. When this
	/// bridge has no next level key, the first level of the next bridge gets that treatment
	/// instead, if that bridge is already unlocked. Keys use location prefix 1, the location the
	/// menu loads as scene 2.
	/// </summary>
	void Win()
	{
		PlayerPrefs.SetInt ("LevelStars1_" + CurrentBridge + "_" + CurrentLevel, 3);

		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money")+ 500);


		if(PlayerPrefs.HasKey("LevelStars1_" + CurrentBridge + "_" + (CurrentLevel+1)))
		{
			if(PlayerPrefs.GetInt ("LevelStars1_" + CurrentBridge + "_" + (CurrentLevel+1)) == 4)
			{
				PlayerPrefs.SetInt ("LevelStars1_" + CurrentBridge + "_" + (CurrentLevel+1), 0);
			}
		}
		else
		{
			if(PlayerPrefs.GetInt ("BridgeLock1_" + (CurrentBridge+1)) == 1)
			{
				PlayerPrefs.SetInt ("BridgeLock1_" + (CurrentBridge+1), 1);
				
				if(PlayerPrefs.GetInt ("LevelStars1_" + (CurrentBridge+1) + "_" + 0) == 4)
				{
					PlayerPrefs.SetInt ("LevelStars1_" + (CurrentBridge+1) + "_" + 0, 0);
				}
			}
		}

		WinPanel.SetActive (true);
		Time.timeScale = 0;
		LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Player win, location 1 (bridge id, level id)", CurrentBridge.ToString (), CurrentLevel.ToString ());
	}

	/// <summary>
	/// HasKey works as a next-level test because the menu's ArrangeLevels writes a stars key for
	/// every level of a bridge. Without one, play moves to level 0 of the next bridge if it is
	/// unlocked, else to menu scene 0.
	/// </summary>
	public void ButtonWinNext ()
	{
		Time.timeScale = 1;
		if (PlayerPrefs.HasKey ("LevelStars1_" + CurrentBridge + "_" + (CurrentLevel + 1))) {
			PlayerPrefs.SetInt ("ChosenBridge", CurrentBridge);
			PlayerPrefs.SetInt ("ChosenLevel", CurrentLevel + 1);
			PlayerPrefs.Save ();
			Application.LoadLevel (2);

		} else {
			if (PlayerPrefs.GetInt ("BridgeLock1_" + (CurrentBridge + 1)) == 1) {
				PlayerPrefs.SetInt ("ChosenBridge", CurrentBridge + 1);
				PlayerPrefs.SetInt ("ChosenLevel", 0);

				Application.LoadLevel (2);

			} else {
				Application.LoadLevel (0);
			}
		}
	}

	public void ButtonStartPressed()
	{
		Time.timeScale = 1;
	}

	
	public void PausePressed()
	{
		Time.timeScale = 0;
	}
	
	public void RestartLevel()
	{
		Time.timeScale = 1;
		Application.LoadLevel (2);
	}

	public void ButtonBackToMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel (0);
	}

	/// <summary>
	/// Only the matching bridge and level pair reassigns Targets and SpawnPlaceIndex. Any other
	/// pair leaves the inspector's Targets and spawn index 0. Example: bridge 1, level 2 gives
	/// Mission_1_2 and spawn point 6, which is 4 plus the level.
	/// </summary>
	void InitializeMission()
	{
		if(CurrentBridge == 0)
		{
			if(CurrentLevel == 0)
			{
				Targets = Mission_0_0;
				SpawnPlaceIndex = 0;
				GreetingsPanel.SetActive(true);
			}
			if(CurrentLevel == 1)
			{
				Targets = Mission_0_1;
				SpawnPlaceIndex = 1;
			}
			if(CurrentLevel == 2)
			{
				Targets = Mission_0_2;
				SpawnPlaceIndex = 2;
			}
			if(CurrentLevel == 3)
			{
				Targets = Mission_0_3;
				SpawnPlaceIndex = 3;
			}
		}
		if (CurrentBridge == 1) 
		{
			if(CurrentLevel == 0)
			{
				Targets = Mission_1_0;
				SpawnPlaceIndex = 4;
			}
			if(CurrentLevel == 1)
			{
				Targets = Mission_1_1;
				SpawnPlaceIndex = 5;
			}
			if(CurrentLevel == 2)
			{
				Targets = Mission_1_2;
				SpawnPlaceIndex = 6;
			}
			if(CurrentLevel == 3)
			{
				Targets = Mission_1_3;
				SpawnPlaceIndex = 7;
			}
			if(CurrentLevel == 4)
			{
				Targets = Mission_1_4;
				SpawnPlaceIndex = 8;
			}
			if(CurrentLevel == 5)
			{
				Targets = Mission_1_5;
				SpawnPlaceIndex = 9;
			}
			if(CurrentLevel == 6)
			{
				Targets = Mission_1_6;
				SpawnPlaceIndex = 10;
			}
		}
		if (CurrentBridge == 2) 
		{
			if(CurrentLevel == 0)
			{
				Targets = Mission_2_0;
				SpawnPlaceIndex = 11;
			}
			if(CurrentLevel == 1)
			{
				Targets = Mission_2_1;
				SpawnPlaceIndex = 12;
			}
			if(CurrentLevel == 2)
			{
				Targets = Mission_2_2;
				SpawnPlaceIndex = 13;
			}
			if(CurrentLevel == 3)
			{
				Targets = Mission_2_3;
				SpawnPlaceIndex = 14;
			}
			if(CurrentLevel == 4)
			{
				Targets = Mission_2_4;
				SpawnPlaceIndex = 15;
			}
			if(CurrentLevel == 5)
			{
				Targets = Mission_2_5;
				SpawnPlaceIndex = 16;
			}
			if(CurrentLevel == 6)
			{
				Targets = Mission_2_6;
				SpawnPlaceIndex = 17;
			}
			if(CurrentLevel == 7)
			{
				Targets = Mission_2_7;
				SpawnPlaceIndex = 18;
			}
			if(CurrentLevel == 8)
			{
				Targets = Mission_2_8;
				SpawnPlaceIndex = 19;
			}
			if(CurrentLevel == 9)
			{
				Targets = Mission_2_9;
				SpawnPlaceIndex = 20;
			}
		}




		Crane.transform.position = CraneSpawnPoints[SpawnPlaceIndex].position;
		Crane.transform.rotation = CraneSpawnPoints[SpawnPlaceIndex].rotation;

		Targets[0].transform.parent.gameObject.SetActive (true);
		for(int i=1; i < Targets.Length; i++)
		{
			Targets[i].SetActive(false);
		}
		Targets[0].SetActive(true);

		// Same clone-before-marking order as in PiecePlaced, but the lift here is 2 units of world
		// up.
		SinglePiece = Instantiate(Targets[0], Crane.transform.position, Targets[0].transform.rotation);

		Targets[0].layer = 14;


		Bounds b = SinglePiece.GetComponent<MeshFilter>().mesh.bounds;

		SinglePiece.transform.Translate(Crane.transform.up*15 + Vector3.up*2, Space.World);

		Targets[0].GetComponent<Renderer>().material.mainTexture = RedTexture;
		Targets[0].GetComponent<Collider>().isTrigger = true;
	}
}
