/// <summary>
/// Parameterless void callback types for mission end and mission timeout.
/// </summary>
public delegate void MissionEndDelegate();
public delegate void MissionTimeoutDelegate();
