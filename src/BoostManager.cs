/*
 * Declares a parameterless void callback type for boost-used notifications.
 */
using UnityEngine;

public delegate void BoostUsedDelegate();
