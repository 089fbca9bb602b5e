/*
 * Holds four inspector-assigned debug transforms; it has no behaviour of its own.
 */
using UnityEngine;

public class DebugLoader : MonoBehaviour
{

    public Transform debugLocalEnv;
    public Transform debugLocalCharacter;
    public Transform debugLocalMeleeWeapon;
    public Transform debugLocalRangedWeapon;
}
