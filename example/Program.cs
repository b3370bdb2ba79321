// The engine's part: builds the game's scenes in code, setting the scripts' fields as the Unity
// scenes would, and plays them as a player would, printing what the game's own code computed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds the menu (scene 0) and the winter location (scene 2) object by object and keeps static
/// handles on their scripts for Main and the tests to drive. A handle keeps the script from the
/// last scene that set it, so Menu still points at the dropped menu once scene 2 is built.
/// </summary>
public static class Scenes
{
	// Levels of each bridge of the winter location, as BB_menu.ArrangeLevels counts them.
	public static readonly int[] WinterLevels = { 4, 7, 10 };

	public static BB_menu Menu;
	public static BB_MissionManager_Winter Mission;
	public static BB_TowerCraneControls Crane;
	public static BB_TrosScaler Rope;

	/// <summary>
	/// Application.LoadLevel calls this through Engine.LoadScene after the old scene's objects are
	/// dropped, so any index other than 0 or 2 leaves an empty scene.
	/// </summary>
	public static void Load (int index)
	{
		if (index == 0)
		{
			BuildMenu ();
		}
		else if (index == 2)
		{
			BuildWinter ();
		}
		else
		{
			Console.WriteLine ("Scene " + index + " was asked for; its location's scripts are not in this project.");
		}
	}

	/// <summary>
	/// Engine.Frame runs scripts only on objects active in the hierarchy, so an object made
	/// inactive here, and everything under it, gets no Start or Update until it is shown.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active = true)
	{
		GameObject made = new GameObject (name);
		made.SetActive (active);
		if (parent != null)
		{
			made.transform.parent = parent.transform;
		}
		return made;
	}

	// A UI object, with the RectTransform and the children the menu reads.
	static GameObject MakeUI (string name, GameObject parent, params string[] children)
	{
		GameObject made = new GameObject (name);
		// The RectTransform takes the place of the default Transform (GameObject.Attach), and each
		// child is appended in the order given, so GetChild(n) returns the n-th name.
		made.AddComponent<RectTransform> ();
		made.transform.parent = parent == null ? null : parent.transform;
		foreach (string child in children)
		{
			MakeUI (child, made);
		}
		return made;
	}

	static void BuildMenu ()
	{
		Menu = Make ("Menu", null).AddComponent<BB_menu> ();
		Menu.MoneyText = MakeUI ("MoneyText", null);
		Menu.MoneyText.AddComponent<Text> ();
		Menu.BridgePanel = MakeUI ("BridgePanel", null);
		Menu.LevelsPanel = MakeUI ("LevelsPanel", null);
		// Both panels start hidden: the menu shows the levels panel for an owned bridge and the ad
		// panel for three seconds after ButtonReward.
		Menu.LevelsPanel.SetActive (false);
		Menu.LoadingAdsPanel = MakeUI ("LoadingAdsPanel", null);
		Menu.LoadingAdsPanel.SetActive (false);
		// RewardPrefab stays an active root object, and the copy ButtonReward makes keeps its
		// name, which MenuTests counts.
		Menu.RewardPrefab = Make ("RewardPrefab", null);
		// Five bridge buttons cover the largest location, and a location with fewer bridges has
		// the rest hidden.
		Menu.UI_Bridges = new GameObject[5];
		Menu.UI_BridgeCost = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// Child 0 is the price and child 1 the lock.
			Menu.UI_Bridges[i] = MakeUI ("Bridge" + i, Menu.BridgePanel, "Cost", "Lock");
			Menu.UI_Bridges[i].AddComponent<Button> ();
			Menu.UI_BridgeCost[i] = Menu.UI_Bridges[i].transform.GetChild (0).gameObject;
			Menu.UI_BridgeCost[i].AddComponent<Text> ();
		}
		Menu.UI_Levels = new GameObject[10];
		for (int i = 0; i < 10; i++)
		{
			// Number, Stars and Lock become children 0 to 2, so Main and the tests read child 2 as
			// the lock; ten buttons fit the winter location's largest bridge.
			Menu.UI_Levels[i] = MakeUI ("Level" + i, Menu.LevelsPanel, "Number", "Stars", "Lock");
			Menu.UI_Levels[i].AddComponent<Button> ();
		}
	}

	static void BuildWinter ()
	{
		GameObject crane = Make ("TowerCrane", null);
		Crane = crane.AddComponent<BB_TowerCraneControls> ();
		// The hierarchy runs crane, TowerBase, HookBase, then Hook and Rope under HookBase.
		Crane.TowerBase = Make ("TowerBase", crane);
		Crane.HookBase = Make ("HookBase", Crane.TowerBase);
		// The trolley's own up axis lies along the jib.
		Crane.HookBase.transform.position = new Vector3 (0, 50, 390);
		// Turning -90° about z maps up (0, 1, 0) to (1, 0, 0), so the trolley's up is +x.
		Crane.HookBase.transform.rotation = Quaternion.Euler (new Vector3 (0, 0, -90));
		Crane.Hook = Make ("Hook", Crane.HookBase);
		// The hook starts 20 below the trolley and the rope, both at y 50.
		Crane.Hook.transform.position = new Vector3 (0, 30, 390);
		Crane.Offset = 1;
		GameObject rope = Make ("Rope", Crane.HookBase);
		rope.transform.position = new Vector3 (0, 50, 390);
		Rope = rope.AddComponent<BB_TrosScaler> ();
		// The rope stretches toward this hook (CraneTests.RopeStretchesToTheHook).
		Rope.Hook = Crane.Hook;

		Mission = Make ("MissionManager", null).AddComponent<BB_MissionManager_Winter> ();
		Mission.Crane = crane;
		// The mission puts this texture on the slot it marks, and the tests compare it by
		// reference.
		Mission.RedTexture = new Texture ();
		Mission.WinPanel = Make ("WinPanel", null, false);
		Mission.GreetingsPanel = Make ("GreetingsPanel", null, false);
		// There is one spawn point per winter level, 4 + 7 + 10 = 21, numbered through the bridges
		// in order, so bridge 1, level 2 is spawn 4 + 2 = 6.
		Mission.CraneSpawnPoints = new Transform[21];
		int spawn = 0;
		for (int bridge = 0; bridge < WinterLevels.Length; bridge++)
		{
			for (int level = 0; level < WinterLevels[bridge]; level++, spawn++)
			{
				Mission.CraneSpawnPoints[spawn] = Make ("CraneSpawnPoint" + spawn, null).transform;
				// Each spawn point lies one further along z and is turned 10° more about y, so
				// spawn 6 sits at (0, 20, 396) facing 60°.
				Mission.CraneSpawnPoints[spawn].position = new Vector3 (0, 20, 390 + spawn);
				Mission.CraneSpawnPoints[spawn].rotation = Quaternion.Euler (new Vector3 (0, 10 * spawn, 0));
				// A level's pieces share one parent, off until the mission is chosen; the first
				// lies below the crane's spawn point.
				GameObject parent = Make ("Mission_" + bridge + "_" + level, null, false);
				GameObject[] pieces = new GameObject[3];
				for (int k = 0; k < pieces.Length; k++)
				{
					pieces[k] = Make ("Piece" + k, parent);
					// Slots start on layer 13, and MissionTests expects the marked slot on layer
					// 14.
					pieces[k].layer = 13;
					// Piece 0 lies at the spawn point's x and z, and the others follow 6 apart
					// along x.
					pieces[k].transform.position = new Vector3 (6 * k, 5, 390 + spawn);
					// Physics.RaycastAll here takes the scale as the collider's box, 5 by 1 by 3.
					pieces[k].transform.localScale = new Vector3 (5, 1, 3);
					// MissionTests derives the position of each new carried piece from this bounds
					// centre.
					pieces[k].AddComponent<MeshFilter> ().mesh = new Mesh { bounds = new Bounds (new Vector3 (0, 40, 0), new Vector3 (500, 100, 300)) };
					pieces[k].AddComponent<Renderer> ().material = new Material ();
					pieces[k].AddComponent<Collider> ();
				}
				// Stores the array in the mission's public field of the same name, Mission_0_0 to
				// Mission_2_9. GetField gives null for a name with no such field, and SetValue on
				// that null then throws a NullReferenceException.
				typeof (BB_MissionManager_Winter).GetField (parent.name).SetValue (Mission, pieces);
			}
		}
	}
}

public static class Program
{
	// A quarter second a frame, so that play time adds up exactly.
	public static void Frames (float seconds)
	{
		// The loop rounds up to whole frames: Frames(2.75f) runs 11 frames, and Frames(0.3f) runs
		// 2, half a second.
		for (float t = 0; t < seconds; t += 0.25f)
		{
			Engine.Frame (0.25f);
		}
	}

	static string Money ()
	{
		// The menu writes this text during its frames, and Main always runs a frame before reading
		// it.
		return Scenes.Menu.MoneyText.GetComponent<Text> ().text;
	}

	public static void Main ()
	{
		// This has to be set before the first LoadLevel, which calls it to build the scene.
		Engine.LoadScene = Scenes.Load;
		Application.LoadLevel (0);
		// The first frame runs the menu's Start, which on a first start seeds the bridges, levels
		// and prices that MenuTests checks.
		Frames (0.25f);
		BB_menu menu = Scenes.Menu;
		Console.WriteLine ("Menu: money " + Money ());

		// Location 1 is the winter one, whose levels lead to scene 2; it has three bridges, so
		// buttons 3 and 4 are hidden.
		menu.Butt_SelectLocation (1);
		for (int i = 0; i < 5; i++)
		{
			GameObject bridge = menu.UI_Bridges[i];
			Console.WriteLine ("Bridge " + i + ": shown " + bridge.activeSelf + ", x " + bridge.GetComponent<RectTransform> ().anchoredPosition.x
				+ ", lock " + bridge.transform.GetChild (1).gameObject.activeSelf + ", price " + (menu.UI_BridgeCost[i].activeSelf ? menu.UI_BridgeCost[i].GetComponent<Text> ().text : "hidden"));
		}

		// On a first start bridge 1 is not owned, so this tries to buy it for $6000, and with no
		// money it stays locked.
		menu.Butt_SelectBridge (1);
		Frames (0.25f);
		Console.WriteLine ("Buying bridge 1: owned " + (PlayerPrefs.GetInt ("BridgeLock1_1") == 1) + ", money " + Money ());

		// The ad panel stays up for three seconds of play: still shown after 2.75 s, hidden after
		// 3 s.
		menu.ButtonReward ();
		Console.WriteLine ("Reward: loading panel shown " + menu.LoadingAdsPanel.activeSelf);
		Frames (2.75f);
		Console.WriteLine ("Reward: after 2.75 s the loading panel is shown " + menu.LoadingAdsPanel.activeSelf);
		Frames (0.25f);
		Console.WriteLine ("Reward: after 3 s the loading panel is shown " + menu.LoadingAdsPanel.activeSelf);
		// Each call adds 500 to the money.
		menu.EarnSomeMoney ();
		Frames (0.25f);
		Console.WriteLine ("Reward given: money " + Money ());

		// Bridge 0 of each location is owned from the first start, so choosing it opens its levels
		// instead of buying it.
		menu.Butt_SelectBridge (0);
		Console.WriteLine ("Bridge 0: levels panel shown " + menu.LevelsPanel.activeSelf + ", bridges panel shown " + menu.BridgePanel.activeSelf);
		foreach (GameObject level in menu.UI_Levels.Where (l => l.activeSelf))
		{
			Console.WriteLine (level.name + ": x " + level.GetComponent<RectTransform> ().anchoredPosition.x + ", lock " + level.transform.GetChild (2).gameObject.activeSelf + ", button on " + level.GetComponent<Button> ().interactable);
		}

		// Saves the chosen location, bridge and level and loads scene 2, which rebuilds
		// Scenes.Mission and Scenes.Crane. The frame then runs the mission's Start, which moves
		// the crane to spawn point 0 and gives it a piece.
		menu.Butt_SelectLevel (0);
		Frames (0.25f);
		BB_MissionManager_Winter mission = Scenes.Mission;
		BB_TowerCraneControls crane = Scenes.Crane;
		Console.WriteLine ("Winter: scene " + Application.loadedLevel + ", bridge " + PlayerPrefs.GetInt ("ChosenBridge") + ", level " + PlayerPrefs.GetInt ("ChosenLevel")
			+ ", crane at " + crane.transform.position + ", greetings shown " + mission.GreetingsPanel.activeSelf + ", carried piece at " + mission.SinglePiece.transform.position);

		// The four axes drive, in order, the trolley along the jib, the slewing of TowerBase, the
		// hook's height and the crane's travel, and each value stays set until it is changed.
		CrossPlatformInputManager.SetAxis ("Vertical2", 1);
		CrossPlatformInputManager.SetAxis ("Horizontal2", 1);
		CrossPlatformInputManager.SetAxis ("VerticalHookPosition", -1);
		CrossPlatformInputManager.SetAxis ("Moving", 1);
		Frames (1);
		Console.WriteLine ("Crane driven 1 s: trolley at " + crane.HookBase.transform.position + " (limit " + crane.HookBaseLimit.ToString ("0.00")
			+ "), jib toward " + (crane.TowerBase.transform.rotation * Vector3.forward) + ", hook at " + crane.Hook.transform.position
			+ ", crane at " + crane.transform.position + ", rope scale " + Scenes.Rope.transform.localScale);
		// With the hook held and the crane still travelling, the crane leaves the slot below it,
		// so the carried piece can push the hook up.
		CrossPlatformInputManager.SetAxis ("VerticalHookPosition", 0);
		Frames (1);
		Console.WriteLine ("Crane off the slot, the carried piece above the hook: hook at " + crane.Hook.transform.position + ", crane at " + crane.transform.position);
		foreach (string axis in new[] { "Vertical2", "Horizontal2", "Moving" })
		{
			CrossPlatformInputManager.SetAxis (axis, 0);
		}

		// PiecePlaced is called directly, as if each piece had landed. The slot is read first
		// because the call moves on to the next one, and the third piece of the level brings up
		// the win panel.
		while (!mission.WinPanel.activeSelf)
		{
			int slot = mission.CurrentTarget;
			mission.PiecePlaced ();
			Console.WriteLine ("Piece placed in slot " + slot + ": slot shown " + mission.Targets[slot].activeSelf
				+ (mission.WinPanel.activeSelf ? "" : ", next slot " + mission.CurrentTarget + " on layer " + mission.Targets[mission.CurrentTarget].layer + ", new piece at " + mission.SinglePiece.transform.position));
		}
		// Keys run location_bridge_level, and 4 stars marks a locked level, so this shows whether
		// the win opened level 1.
		Console.WriteLine ("Won: win panel shown, time scale " + Time.timeScale + ", stars " + PlayerPrefs.GetInt ("LevelStars1_0_0") + ", money " + PlayerPrefs.GetInt ("money")
			+ ", next level " + (PlayerPrefs.GetInt ("LevelStars1_0_1") == 4 ? "locked" : "open"));

		// Goes on to level 1 of the same bridge, reloading scene 2 with the time scale back at 1.
		mission.ButtonWinNext ();
		Frames (0.25f);
		Console.WriteLine ("Next: scene " + Application.loadedLevel + ", bridge " + PlayerPrefs.GetInt ("ChosenBridge") + ", level " + PlayerPrefs.GetInt ("ChosenLevel") + ", crane at " + Scenes.Crane.transform.position);

		// Writes playerprefs.txt to the working folder, so a later run starts from this run's
		// money, locks and stars instead of first-start values.
		PlayerPrefs.Save ();
	}
}
