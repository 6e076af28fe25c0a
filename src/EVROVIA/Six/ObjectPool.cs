using System.Collections.Generic;
using UnityEngine;

namespace EVROVIA.Six
{
    /// <summary>
    /// Reuses copies of prefabs: Spawn takes an idle copy or makes one, Recycle puts it back.
    /// </summary>
    public static class ObjectPool
    {
        private static Dictionary<GameObject, List<GameObject>> idleObjects = new Dictionary<GameObject, List<GameObject>>();
        private static Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

        public static GameObject Spawn(this GameObject prefab)
        {
            GameObject obj = takeIdle(prefab);
            obj.SetActive(true);
            return obj;
        }

        public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
        {
            GameObject obj = takeIdle(prefab);
            obj.transform.position = position;
            obj.SetActive(true);
            return obj;
        }

        /// <summary>
        /// A copy made by the pool is deactivated and kept idle; any other object is destroyed.
        /// </summary>
        public static void Recycle(this GameObject obj)
        {
            GameObject prefab;
            if (spawnedObjects.TryGetValue(obj, out prefab))
            {
                obj.SetActive(false);
                List<GameObject> idle = idleObjects[prefab];
                if (!idle.Contains(obj))
                    idle.Add(obj);
            }
            else
            {
                Object.Destroy(obj);
            }
        }

        private static GameObject takeIdle(GameObject prefab)
        {
            List<GameObject> idle;
            if (!idleObjects.TryGetValue(prefab, out idle))
            {
                idle = new List<GameObject>();
                idleObjects[prefab] = idle;
            }

            while (idle.Count > 0)
            {
                GameObject obj = idle[idle.Count - 1];
                idle.RemoveAt(idle.Count - 1);
                // Copies destroyed by a scene load are dropped.
                if (obj != null)
                    return obj;
                spawnedObjects.Remove(obj);
            }

            GameObject copy = Object.Instantiate(prefab);
            spawnedObjects[copy] = prefab;
            return copy;
        }
    }
}
