// Plain stand-in for the Unity engine: the attributes and flags that the game's scripts name.
using System;

namespace UnityEngine {
	[Flags] public enum HideFlags { HideAndDontSave = 13 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {}
	}
}
