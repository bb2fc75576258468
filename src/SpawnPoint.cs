/*
 * Serializable value holding a scene name and a player position and rotation, with value equality
 * and a hash built from the same three fields.
 */
using UnityEngine;

/// <summary>
/// Spawning point when entering new scene (from save game).
/// </summary>
[System.Serializable]
public class SpawnPoint
{
    public string sceneName;
    public Vector3 playerPosition;
    public Quaternion playerRotation;

    /// <summary>
    /// Position and rotation keep their all-zero struct defaults, so the rotation is not the
    /// identity quaternion.
    /// </summary>
    public SpawnPoint(string name)
    {
        sceneName = name;
    }

    public SpawnPoint(string name, Vector3 position, Quaternion rotation)
    {
        sceneName = name;
        playerPosition = position;
        playerRotation = rotation;
    }

    public override string ToString()
    {
        return string.Format("Scene: {0} Position: {1}, Rotation {2}", sceneName, playerPosition.ToString(), playerRotation.ToString());
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        SpawnPoint cast = obj as SpawnPoint;
        if (cast != null)
            return sceneName.Equals(cast.sceneName) && playerPosition == cast.playerPosition && playerRotation == cast.playerRotation;

        return false;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Starts at 23 and folds in each field by multiplying by 7 and adding its hash;
            // unchecked lets the sum wrap instead of throwing.
            int hash = 23;
            hash = hash * 7 + sceneName.GetHashCode();
            hash = hash * 7 + playerPosition.GetHashCode();
            hash = hash * 7 + playerRotation.GetHashCode();
            return hash;
        }
    }
}
