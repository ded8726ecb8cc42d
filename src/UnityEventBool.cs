using System;
using UnityEngine.Events;

/// <summary>
/// A UnityEvent that passes one bool, as a concrete serializable class so the scene can hold it.
/// </summary>
[Serializable]
public class UnityEventBool : UnityEvent<bool>
{
}
