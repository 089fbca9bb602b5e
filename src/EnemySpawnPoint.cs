/*
 * Marks a spawn location that starts one enemy on a named entrance move sequence and then counts
 * as used until Initialize clears it. SpawnEnemy moves the enemy here and runs a deep copy of the
 * matching sequence, so running it leaves the shared list entry unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemySpawnPoint : MonoBehaviour {
    public string moveSequence;
    private bool used = false;

    public void Initialize()
    {
        used = false;        
    }

    public bool UsedRaw()
    {
        return used;
    }

    //used to deter spawn agre points
    public bool Used()
    {
        // GetComponents includes this component, so the point reports true if any EnemySpawnPoint
        // on the same GameObject is used.
        bool stillInUse = used;

        EnemySpawnPoint[] points = GetComponents<EnemySpawnPoint>();

        foreach (EnemySpawnPoint point in points)
        {
            if (point.UsedRaw())
            {
                stillInUse = true;
                break;
            }
        }

        return stillInUse;
    }

    public bool SpawnEnemy(Enemy enemy, List<EntranceMoveSequence> moveEntrances)
    {
        foreach (EntranceMoveSequence moveEntrance in moveEntrances)
        {
            if (moveEntrance.name == moveSequence)
            {
				enemy.transform.position = transform.position;

                MoveSequence selectedSequence = MoveSequence.DeepCopy(moveEntrance);
                enemy.RunMoveSequence(selectedSequence);

                used = true;
                return true;
            }
        }

        // If no sequence name matches, the enemy is left untouched and the point stays unused.
        return false;
    }
}
