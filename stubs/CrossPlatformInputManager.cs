// A stand-in for the on-screen joystick's input manager of Unity's standard assets: an axis reads
// the value last given to it by SetAxis, 0 before that.
using System.Collections.Generic;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis (string name)
		{
			float value;
			axes.TryGetValue (name, out value);
			return value;
		}

		public static void SetAxis (string name, float value)
		{
			axes[name] = value;
		}
	}
}
