// Tests of the winter mission, through scene 2 as example/ builds it.
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : SceneTest
{
	/// <summary>
	/// The choice is written before Load so that the new scene's mission reads it.
	/// </summary>
	static BB_MissionManager_Winter Start (int bridge, int level)
	{
		PlayerPrefs.SetInt ("ChosenBridge", bridge);
		PlayerPrefs.SetInt ("ChosenLevel", level);
		Load (2);
		return Scenes.Mission;
	}

	static void Finish (BB_MissionManager_Winter mission)
	{
		while (!mission.WinPanel.activeSelf)
		{
			mission.PiecePlaced ();
		}
	}

	/// <summary>
	/// A marked slot is shown, moved from layer 13 to 14, made a trigger and given the red texture,
	/// while the carried piece keeps its own untextured material.
	/// </summary>
	static void AssertMarked (BB_MissionManager_Winter mission, GameObject slot)
	{
		Assert.True (slot.activeSelf);
		Assert.Equal (14, slot.layer);
		Assert.True (slot.GetComponent<Collider> ().isTrigger);
		Assert.Same (mission.RedTexture, slot.GetComponent<Renderer> ().material.mainTexture);
		Assert.Null (mission.SinglePiece.GetComponent<Renderer> ().material.mainTexture);
	}

	[Fact]
	public void StartShowsTheChosenMissionsFirstSlotWithAPieceOnTheCrane ()
	{
		BB_MissionManager_Winter mission = Start (1, 2);
		Assert.Same (mission.Mission_1_2, mission.Targets);
		Transform crane = mission.Crane.transform;
		// Bridge 1, level 2 uses spawn point 4 + 2 = 6.
		Near (mission.CraneSpawnPoints[6].position, crane.position);
		Near (mission.CraneSpawnPoints[6].rotation * Vector3.forward, crane.rotation * Vector3.forward);
		Assert.True (mission.Targets[0].transform.parent.gameObject.activeSelf);
		Assert.DoesNotContain (mission.Targets.Skip (1), t => t.activeSelf);
		AssertMarked (mission, mission.Targets[0]);
		// The spawn rotation is about y only, so the crane's up stays (0, 1, 0) and the piece is
		// expected 17 above the crane.
		Near (crane.position + crane.up * 15 + Vector3.up * 2, mission.SinglePiece.transform.position);
		Assert.False (mission.GreetingsPanel.activeSelf);

		// The greetings panel shows only for the first level of the first bridge.
		Assert.True (Start (0, 0).GreetingsPanel.activeSelf);
	}

	[Fact]
	public void PiecePlacedMarksTheNextSlotAndWinsAfterTheLast ()
	{
		BB_MissionManager_Winter mission = Start (0, 0);
		GameObject first = mission.SinglePiece;
		mission.PiecePlaced ();
		Assert.False (mission.Targets[0].activeSelf);
		Assert.Equal (1, mission.CurrentTarget);
		AssertMarked (mission, mission.Targets[1]);
		Assert.NotSame (first, mission.SinglePiece);
		Vector3 centre = mission.Targets[1].GetComponent<MeshFilter> ().mesh.bounds.center;
		// For spawn 0 the crane is at (0, 20, 390), and the centre (0, 40, 0) scaled by 0.0075 is
		// (0, 0.3, 0), so the new piece is expected at (0, 37.7, 390).
		Near (mission.Crane.transform.position - centre * 0.0075f + Vector3.up * 18, mission.SinglePiece.transform.position);

		mission.PiecePlaced ();
		Assert.False (mission.WinPanel.activeSelf);
		mission.PiecePlaced ();
		// Each level has three slots, so the third PiecePlaced wins.
		Assert.True (mission.WinPanel.activeSelf);
		Assert.DoesNotContain (mission.Targets, t => t.activeSelf);
	}

	[Theory]
	[InlineData (4, 0)]
	[InlineData (2, 2)]
	public void WinGivesStarsAndMoneyAndOpensTheNextLevelWhenLocked (int nextStars, int expected)
	{
		PlayerPrefs.SetInt ("LevelStars1_0_1", nextStars);
		BB_MissionManager_Winter mission = Start (0, 0);
		Finish (mission);
		Assert.Equal (3, PlayerPrefs.GetInt ("LevelStars1_0_0"));
		Assert.Equal (500, PlayerPrefs.GetInt ("money"));
		Assert.Equal (expected, PlayerPrefs.GetInt ("LevelStars1_0_1"));
		Assert.Equal (0, Time.timeScale);
	}

	[Theory]
	[InlineData (1, 0)]
	[InlineData (0, 4)]
	public void WinAtTheLastLevelOpensTheNextBridgeOnlyWhenOwned (int owned, int expected)
	{
		// Level 3 is the last of bridge 0, so a win opens bridge 1's first level only when bridge
		// 1 is owned.
		PlayerPrefs.SetInt ("BridgeLock1_1", owned);
		PlayerPrefs.SetInt ("LevelStars1_1_0", 4);
		Finish (Start (0, 3));
		Assert.Equal (expected, PlayerPrefs.GetInt ("LevelStars1_1_0"));
	}

	/// <summary>
	/// After level 0 the next level loads in scene 2. After level 3 the game goes to level 0 of
	/// bridge 1 when it is owned, and otherwise to the menu, leaving the choice at bridge 0, level
	/// 3.
	/// </summary>
	[Theory]
	[InlineData (0, 0, 2, 0, 1)]
	[InlineData (3, 1, 2, 1, 0)]
	[InlineData (3, 0, 0, 0, 3)]
	public void WinNextGoesToTheNextLevelElseTheNextOwnedBridgeElseTheMenu (int level, int owned, int scene, int bridge, int nextLevel)
	{
		PlayerPrefs.SetInt ("LevelStars1_0_1", 4);
		PlayerPrefs.SetInt ("BridgeLock1_1", owned);
		BB_MissionManager_Winter mission = Start (0, level);
		Finish (mission);
		mission.ButtonWinNext ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (scene, Application.loadedLevel);
		// The old mission is gone because LoadLevel replaced the scene's object list.
		Assert.DoesNotContain (mission.gameObject, Engine.objects);
		Assert.Equal (bridge, PlayerPrefs.GetInt ("ChosenBridge"));
		Assert.Equal (nextLevel, PlayerPrefs.GetInt ("ChosenLevel"));
	}

	[Fact]
	public void PanelButtonsSetTheTimeScaleAndLoadTheirScene ()
	{
		BB_MissionManager_Winter mission = Start (0, 0);
		mission.PausePressed ();
		Assert.Equal (0, Time.timeScale);
		mission.ButtonStartPressed ();
		Assert.Equal (1, Time.timeScale);

		mission.PausePressed ();
		mission.RestartLevel ();
		Assert.Equal (1, Time.timeScale);
		Assert.DoesNotContain (mission.gameObject, Engine.objects);
		Assert.Equal (2, Application.loadedLevel);

		// The time scale is set to 0 by hand to check that going back to the menu restores it;
		// Scenes.Mission is now the reloaded scene's mission.
		Time.timeScale = 0;
		Scenes.Mission.ButtonBackToMenu ();
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, Application.loadedLevel);
	}
}
