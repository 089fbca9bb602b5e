using UnityEngine;
using System.Collections.Generic;

// This is a stub for an Enemy Generator to make enemies show up

public class EnemyGeneratorStub : MonoBehaviour {

    public GameObject enemyPrefab;
    public float spawnIterDelay = 3.0f;
    public float enemySpeed = 1.0f;
    public float spawnDist = 100;

    public List<GameObject> enemies;
    public List<float> enemyDistances;

    PathManager pathManager;

    public float dt;

	void Awake () {
        enemies = new List<GameObject>();
        enemyDistances = new List<float>();

        pathManager = GetComponent<PathManager>();
	}

    void Start()
    {
    }
	
	// Update is called once per frame
	void Update () {
        // Move the enemies down the path
        float deltaDist = enemySpeed * Time.deltaTime;
        // The count is cached and decremented by hand on each removal so the loop bound stays in
        // step with the list.
        int NumEnemies = enemies.Count;
        for (int enemyIdx = 0; enemyIdx < NumEnemies; ++enemyIdx)
        {
            // If the enemy is gone, remove it from the list
            GameObject enemy = enemies[enemyIdx];
            if (enemy == null)
            {
                // enemies and enemyDistances are parallel lists, so both must always be changed
                // together at the same index.
                enemies.RemoveAt(enemyIdx);
                enemyDistances.RemoveAt(enemyIdx);
                // Stepping back one slot keeps the loop from skipping the element that moves into
                // this index.
                enemyIdx--;
                NumEnemies--;
                continue;
            }

            // Otherwise, move the enemy
            float curDist = enemyDistances[enemyIdx];
            curDist += deltaDist;
            enemyDistances[enemyIdx] = curDist;
            enemy.transform.position = pathManager.PlaceForDistance(curDist).position;

            // Delete this enemy if we're on the x axis (a bit hacky)
            if (enemy.transform.position.x == 0)
            {
                Debug.Log("EnemyGeneratorStub.Spawn: Destroying enemy");
                Destroy(enemy);
                enemies.RemoveAt(enemyIdx);
                enemyDistances.RemoveAt(enemyIdx);
                enemyIdx--;
                NumEnemies--;
            }
        }

        // Spawn a new enemy every few seconds
        dt += Time.deltaTime;
        if (dt > spawnIterDelay)
        {
            // Subtracting the delay instead of zeroing it keeps the leftover time, so spawns stay
            // evenly spaced.
            dt -= spawnIterDelay;
            Spawn();
        }
	}

    void Spawn()
    {
        // Actually spawn the enemy
        Debug.Log("EnemyGeneratorStub.Spawn: Spawning enemy");
        GameObject enemy = Instantiate(enemyPrefab) as GameObject;
        enemies.Add(enemy);
        // New enemies start spawnDist ahead of the runner's current path distance.
        float startDist = pathManager.runDistance + spawnDist;
        enemyDistances.Add(startDist);
        enemy.transform.position = pathManager.PlaceForDistance(startDist).position;
    }
}
