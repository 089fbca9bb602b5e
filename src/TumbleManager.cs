using UnityEngine;

/// <summary>
/// Called on a tumble.
/// </summary>
public delegate void TumbleDelegate();
