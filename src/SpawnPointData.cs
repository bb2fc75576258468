/*
 * Editor asset, creatable from the Assets menu, holding a list of branches that each pair two
 * spawn points; the default Inspector hides the list. A branch is built from two scene paths. Two
 * branches are equal only when both ends match in the same order, while the hash reads only the
 * two scene names.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used in Teleporter tool, to link spawns to each other
/// </summary>
[System.Serializable, CreateAssetMenu]
public class SpawnPointData : ScriptableObject
{
    [HideInInspector]
    public List<SpawnPointBranch> spawnPointList = new List<SpawnPointBranch>();


    [System.Serializable]
    public class SpawnPointBranch
    {
        /// <summary>
        /// first spawn point
        /// </summary>
        public SpawnPoint from;
        /// <summary>
        /// second spawn point
        /// </summary>
        public SpawnPoint to;

        /// <summary>
        /// Only scene names are set here; positions and rotations stay zero until assigned.
        /// </summary>
        public SpawnPointBranch(string from_scenePath, string to_scenePath)
        {
            from = new SpawnPoint(from_scenePath);
            to = new SpawnPoint(to_scenePath);
        }

        public override string ToString()
        {
            return string.Format("{0} <--> {1}", from.sceneName, to.sceneName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            SpawnPointBranch cast = obj as SpawnPointBranch;
            if (cast != null)
                return from.Equals(cast.from) && to.Equals(cast.to);

            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 23;
                // Uses only scene names, which equal branches always share, so Equals and
                // GetHashCode agree.
                hash = hash * 7 + LyHash(from.sceneName);
                hash = hash * 7 + LyHash(to.sceneName);
                return hash;
            }
        }

        /// <summary>
        /// Hash without any extra requirements like adding Vector3
        /// </summary>
        /// <param>String to be hashed</param>
        /// <returns>Hashed string</returns>
        static int LyHash(string s)
        {
            if (string.IsNullOrEmpty(s))
                return 0;
            int h = 0;
            foreach (var ch in s)
            {
                // Example: for "a" (97), h = 0 * 1664525 + 97 + 1013904223 = 1013904320; on longer
                // strings the value wraps silently.
                h = unchecked(h * 1664525 + ch + 1013904223);
            }
            return h;
        }
    }
}
