// Stand-in for UnityEngine.HideFlags (Unity engine): editor visibility flags on Object.hideFlags (stored only).
using System;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2
	}
}
