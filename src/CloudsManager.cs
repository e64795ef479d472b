/*
 * Spawns a random cloud prefab, unrotated, at a random spawn point every RepeatRate seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudsManager : MonoBehaviour
{
    public List<Transform> SpawnPositions;
    public List<GameObject> CloudsPrefabsLst;

    public float RepeatRate = 3;

    // Start is called before the first frame update
    void Start ()
    {
        // The first spawn also waits RepeatRate, and RepeatRate is read only here, so later edits
        // don't change the schedule.
        InvokeRepeating ("SpawnCloud", RepeatRate, RepeatRate);
    }

    void SpawnCloud ()
    {
        // The int Range excludes its max, so both indices stay in range; both lists must be
        // non-empty.
        int SpawnPosition = Random.Range (0, SpawnPositions.Count);
        GameObject CloudPrefab = CloudsPrefabsLst [Random.Range (0, CloudsPrefabsLst.Count)];

        Instantiate (CloudPrefab, SpawnPositions[SpawnPosition].position, Quaternion.identity);
    }
}
