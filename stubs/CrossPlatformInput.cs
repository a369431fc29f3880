// Stand-in for the CrossPlatformInput asset: the sticks and buttons answer what the host holds.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		public static float GetAxis(string name) => Engine.axes.GetValueOrDefault(name);
		public static bool GetButton(string name) => Engine.held.Contains(name);
	}
}
