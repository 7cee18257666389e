/*
 * Places a list of prefabs at configured world positions, rotations and scales, optionally under a
 * parent, during Awake, during Start or on request. Each entry remembers its live instance, so
 * spawning an entry again destroys that instance first instead of adding a copy.
 * UpdatePrefabPosition stores a new position and respawns just that entry, and ClearAllSpawned
 * removes every instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationSpawner : MonoBehaviour
{
    [System.Serializable]
    public class PrefabSpawnData
    {
        public GameObject prefab;
        public Vector3 position;
        public Vector3 rotation;
        public Vector3 scale = Vector3.one;
        public string spawnName;

        [HideInInspector]
        public GameObject spawnedObject;
    }

    [Header("Prefabs with Spawn Points")]
    [SerializeField] private List<PrefabSpawnData> prefabsToSpawn = new List<PrefabSpawnData>();

    [Header("Spawn Settings")]
    [SerializeField] private bool spawnOnStart = true;
    [SerializeField] private bool spawnOnAwake = false;
    [SerializeField] private Transform spawnParent;

    private void Awake()
    {
        // If both spawn flags are set, Start respawns every entry and replaces the instances made
        // here.
        if (spawnOnAwake)
        {
            SpawnAll();
        }
    }

    private void Start()
    {
        if (spawnOnStart)
        {
            SpawnAll();
        }
    }

    public void SpawnAll()
    {
        foreach (var prefabData in prefabsToSpawn)
        {
            SpawnPrefab(prefabData);
        }
    }

    public void SpawnPrefab(int index)
    {
        if (index >= 0 && index < prefabsToSpawn.Count)
        {
            SpawnPrefab(prefabsToSpawn[index]);
        }
    }

    private void SpawnPrefab(PrefabSpawnData spawnData)
    {
        // An entry without a prefab is skipped and keeps any earlier instance.
        if (spawnData.prefab == null)
        {
            return;
        }

        if (spawnData.spawnedObject != null)
        {
            DestroyImmediate(spawnData.spawnedObject);
        }

        GameObject spawned = Instantiate(
            spawnData.prefab,
            spawnData.position,
            Quaternion.Euler(spawnData.rotation)
        );

        // Scale is set before parenting, and SetParent keeps the world pose, so position, rotation
        // and scale stay as given in world space.
        spawned.transform.localScale = spawnData.scale;
        spawned.name = string.IsNullOrEmpty(spawnData.spawnName) ? spawnData.prefab.name : spawnData.spawnName;

        if (spawnParent != null)
        {
            spawned.transform.SetParent(spawnParent);
        }

        spawnData.spawnedObject = spawned;
    }

    public void ClearAllSpawned()
    {
        foreach (var prefabData in prefabsToSpawn)
        {
            if (prefabData.spawnedObject != null)
            {
                DestroyImmediate(prefabData.spawnedObject);
                prefabData.spawnedObject = null;
            }
        }
    }

    public void UpdatePrefabPosition(int index, Vector3 newPosition)
    {
        if (index >= 0 && index < prefabsToSpawn.Count)
        {
            prefabsToSpawn[index].position = newPosition;
            SpawnPrefab(index);
        }
    }
}
