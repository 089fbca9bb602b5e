/*
 * Declares a parameterless void callback type for death notifications.
 */
using UnityEngine;

public delegate void DeathDelegate();
