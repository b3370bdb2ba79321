// Tests of the crane's controls and its rope, on the crane of scene 2 as example/ builds it.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class CraneTests : SceneTest
{
	BB_TowerCraneControls crane;

	public CraneTests ()
	{
		Load (2);
		crane = Scenes.Crane;
	}

	/// <summary>
	/// The axis is put back to 0 afterwards, since the input manager keeps the last value given.
	/// </summary>
	static void Drive (string axis, float value, float seconds)
	{
		CrossPlatformInputManager.SetAxis (axis, value);
		Program.Frames (seconds);
		CrossPlatformInputManager.SetAxis (axis, 0);
	}

	[Fact]
	public void AxesDriveTheTrolleySlewingHookAndTravelWithinTheirLimits ()
	{
		Vector3 trolley = crane.HookBase.transform.position;
		// Two seconds forward move the trolley 7.5 along -up, toward -x, and three seconds back
		// leave it 5 along +up; the limit is checked after each move.
		Drive ("Vertical2", 1, 2);
		Assert.Equal (9.25f, crane.HookBaseLimit, 3);
		Near (trolley - crane.HookBase.transform.up * 7.5f, crane.HookBase.transform.position);
		Drive ("Vertical2", -1, 3);
		Assert.Equal (10.5f, crane.HookBaseLimit, 3);
		Near (trolley + crane.HookBase.transform.up * 5, crane.HookBase.transform.position);

		Drive ("Horizontal2", 1, 1);
		// One second of slewing turns the jib 40° about y, giving (sin 40°, 0, cos 40°).
		Near (new Vector3 (0.6428f, 0, 0.7660f), crane.TowerBase.transform.rotation * Vector3.forward);

		// Half a second raises the hook from 30 to 35, and the later values show it held at 41
		// going up and 13 going down.
		Drive ("VerticalHookPosition", 1, 0.5f);
		Assert.Equal (35, crane.Hook.transform.position.y, 3);
		Drive ("VerticalHookPosition", 1, 2);
		Assert.Equal (41, crane.Hook.transform.position.y, 3);
		Drive ("VerticalHookPosition", -1, 4);
		Assert.Equal (13, crane.Hook.transform.position.y, 3);

		// Travel starts from z 390, the position of spawn point 0.
		Drive ("Moving", 1, 5);
		Assert.Equal (417.5f, crane.transform.position.z, 3);
		Drive ("Moving", -1, 5);
		Assert.Equal (385, crane.transform.position.z, 3);
	}

	[Fact]
	public void PiecesAboveTheHookPushItUpUnlessASlotLiesBelowTheCrane ()
	{
		GameObject piece = Scenes.Mission.SinglePiece;
		Program.Frames (0.5f);
		Assert.Equal (30, crane.Hook.transform.position.y, 3);

		// Moving slot 0 away from below the crane lets the carried piece push the hook from 30 to
		// 35.
		Scenes.Mission.Targets[0].transform.position = new Vector3 (50, 5, 390);
		Program.Frames (0.5f);
		Assert.Equal (35, crane.Hook.transform.position.y, 3);

		// Once the piece is off layer 13 it no longer pushes, and the hook stays at 35.
		piece.layer = 0;
		Program.Frames (0.5f);
		Assert.Equal (35, crane.Hook.transform.position.y, 3);
	}

	[Fact]
	public void RopeStretchesToTheHook ()
	{
		Assert.Equal (5, Scenes.Rope.transform.localScale.z, 3);
		Scenes.Rope.multiplier = 0.5f;
		// The hook is now 30 below the rope's y of 50, and at multiplier 0.5 the expected z scale
		// is 15.
		crane.Hook.transform.position = new Vector3 (0, 20, 390);
		Program.Frames (0.25f);
		Assert.Equal (15, Scenes.Rope.transform.localScale.z, 3);
	}
}
