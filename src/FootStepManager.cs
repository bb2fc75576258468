/*
 * Picks footstep sounds per surface type: a caller passes either a surface index or a texture and
 * gets a clip plus a pitch built from the surface's random range, the time scale and a curve over
 * speed. Clips are reordered in place so the clip just returned is not picked next time. A static
 * helper reads a terrain's splat map at a world position and returns the strongest layer index.
 */
using System.Collections.Generic;
using UnityEngine;

public class FootStepManager : Singleton<FootStepManager>
{
    [System.Serializable]
    public class SurfaceType
    {
        public Vector2 RandomPitch = new Vector2(1.0f, 1.5f);
        public bool Foldout = true;
        public bool SoundsFoldout = true;
        public bool TexturesFoldout = true;
        public string SurfaceName = string.Empty;

        public List<AudioClip> Sounds = new List<AudioClip>();
        public List<Texture> Textures = new List<Texture>();
    }

    /// <summary>
    /// The default curve maps speed 0 to pitch factor 1 and speed 10 to 3, linear in between.
    /// </summary>
    [SerializeField]
    public AnimationCurve pitchScalerOverSpeed = AnimationCurve.Linear(0.0f, 1.0f, 10.0f, 3.0f);

    public List<SurfaceType> surfaceTypes = new List<SurfaceType>();

    public AudioClip GetClip(int id, Texture texture, float speed, out float pitch)
    {
        // A non-negative id indexes surfaceTypes directly and the texture is ignored; -1 or lower
        // falls back to a texture search.
        if (id > -1)
        {
            // Example: random 1.2, time scale 1 and speed 5 on the default curve give 1.2 * 1 * 2
            // = 2.4.
            pitch = UnityEngine.Random.Range(surfaceTypes[id].RandomPitch.x, surfaceTypes[id].RandomPitch.y) * Time.timeScale
                    * pitchScalerOverSpeed.Evaluate(speed);

            if (surfaceTypes[id].Sounds.Count > 1)
            {
                // Picks from indices 1..Count-1 and swaps the pick into slot 0, so slot 0 holds
                // the last clip and is skipped next time: with [A, B, C] and index 2, C is
                // returned and the list becomes [C, B, A].
                int index = UnityEngine.Random.Range(1, surfaceTypes[id].Sounds.Count);
                AudioClip clip = surfaceTypes[id].Sounds[index];
                surfaceTypes[id].Sounds[index] = surfaceTypes[id].Sounds[0];
                surfaceTypes[id].Sounds[0] = clip;
                return clip;
            }
            else
            {
                if (surfaceTypes[id].Sounds.Count > 0)
                {
                    return surfaceTypes[id].Sounds[0];
                }
            }
        }
        else
        {
            if (texture != null)
            {
                // The first surface that lists a matching texture wins; later surfaces with the
                // same texture are not reached.
                for (int i = 0; i < surfaceTypes.Count; ++i)
                {
                    for (int j = 0; j < surfaceTypes[i].Textures.Count; ++j)
                    {
                        if (texture == surfaceTypes[i].Textures[j])
                        {
                            pitch = UnityEngine.Random.Range(surfaceTypes[i].RandomPitch.x, surfaceTypes[i].RandomPitch.y) * Time.timeScale
                                    * pitchScalerOverSpeed.Evaluate(speed);

                            if (surfaceTypes[i].Sounds.Count > 1)
                            {
                                int index = UnityEngine.Random.Range(1, surfaceTypes[i].Sounds.Count);
                                AudioClip clip = surfaceTypes[i].Sounds[index];
                                surfaceTypes[i].Sounds[index] = surfaceTypes[i].Sounds[0];
                                surfaceTypes[i].Sounds[0] = clip;
                                return clip;
                            }
                            else
                            {
                                if (surfaceTypes[i].Sounds.Count > 0)
                                {
                                    return surfaceTypes[i].Sounds[0];
                                }
                            }
                        }
                    }
                }
            }
        }
        // Reached when nothing matches or the chosen surface has no sounds: a null clip with pitch
        // 0.
        pitch = 0.0f;
        return null;
    }

    public static int GetTerrainTextureId(Vector3 position, Terrain terrain)
    {
        TerrainData terr = terrain.terrainData;
        Vector3 terrPos = terrain.transform.position;
        if (terr != null)
        {
            // Position relative to the terrain origin, as a fraction of its size, scaled to
            // alphamap cells: origin x 0, size 100, width 512 and x 50 give cell 256.
            int mapX = (int)(((position.x - terrPos.x) / terr.size.x) * terr.alphamapWidth);
            int mapZ = (int)(((position.z - terrPos.z) / terr.size.z) * terr.alphamapHeight);
            var data = terr.GetAlphamaps(mapX, mapZ, 1, 1);
            float[] cellMix = new float[data.GetUpperBound(2) + 1];
            for (int n = 0; n < cellMix.Length; ++n)
            {
                cellMix[n] = data[0, 0, n];
            }
            float max = 0;
            int id = 0;
            // Strict greater-than keeps the lowest layer on ties and yields 0 when every weight is
            // 0.
            for (int n = 0; n < cellMix.Length; ++n)
            {
                if (cellMix[n] > max)
                {
                    id = n;
                    max = cellMix[n];
                }
            }
            return id;
        }
        return -1;
    }

}
