// Each test starts from cleared PlayerPrefs, time running and the joystick at rest, with the
// scenes that example/ builds.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class SceneTest
{
	protected SceneTest ()
	{
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		foreach (string axis in new[] { "Vertical2", "Horizontal2", "VerticalHookPosition", "Moving" })
		{
			CrossPlatformInputManager.SetAxis (axis, 0);
		}
		Engine.LoadScene = Scenes.Load;
	}

	protected static void Load (int scene)
	{
		Application.LoadLevel (scene);
		Program.Frames (0.25f);
	}

	protected static void Near (Vector3 expected, Vector3 actual)
	{
		Assert.Equal (expected.x, actual.x, 3);
		Assert.Equal (expected.y, actual.y, 3);
		Assert.Equal (expected.z, actual.z, 3);
	}
}
