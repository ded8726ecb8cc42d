using System;

/// <summary>
/// The settings a touch detector is given through ITouchDetector.SetSettings.
/// </summary>
[Serializable]
public class GestureSettings
{
}
