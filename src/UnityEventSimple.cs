using System;
using UnityEngine.Events;

/// <summary>
/// A UnityEvent without arguments under its own serializable name, for listeners wired in the
/// scene.
/// </summary>
[Serializable]
public class UnityEventSimple : UnityEvent
{
}
