using UnityEngine;

/// <summary>
/// Gets the spark that was picked up.
/// </summary>
public delegate void SparkCollectedDelegate(Collectible spark);
