// The ground, its surfaces, and the ambient things of the level: kill zone, music player, sound zone, fan, effects.
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        static void World()
        {
            var ground = Build.Root("Ground", typeof(BoxCollider), typeof(MeshRenderer));
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            ground.GetComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);
            ground.GetComponent<MeshRenderer>().material.mainTexture = Concrete;
        }
    }
}
