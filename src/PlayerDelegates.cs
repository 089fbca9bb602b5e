/*
 * Callback types for player death, with attack details, and for player attacks.
 */
using UnityEngine;

public delegate void PlayerDeathDelegate(AttackInfo damage, GameObject sourceObject, Collision collision);
public delegate void PlayerAttackDelegate(AttackType attackType);
