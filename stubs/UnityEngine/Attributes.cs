// Part of the Unity engine stand-in: inspector attributes (no effect here) and the UnityEditor namespace marker.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}

// CrumbleDeck.cs writes `using UnityEditor;` without using it; this empty namespace lets it compile.
namespace UnityEditor { }
