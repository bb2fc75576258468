// The ground, its surfaces, and the ambient things of the level: kill zone, music player, sound zone, fan, effects.
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        static void World()
        {
            var ground = Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 60f));
            ground.AddComponent<MeshRenderer>().material.mainTexture = Concrete;
            // A metal floor, 4 m square, 6 m ahead of the start: its steps sound of metal.
            Box("MetalFloor", new Vector3(0f, -0.45f, 8f), new Vector3(4f, 1f, 4f)).AddComponent<SurfaceIdentifier>().Id = 1;

            // A kill zone 8 m to the left of the start.
            var killZone = Box("KillZone", new Vector3(-8f, 1.1f, 0f), new Vector3(3f, 2f, 3f));
            killZone.GetComponent<BoxCollider>().isTrigger = true;
            killZone.AddComponent<DamageField>().Set("damage", 10f);

            Radio();

            // A swamp 8 m right and back: while the player is in it, frogs or wind sound every 1 to 2 s.
            var swamp = Box("Swamp", new Vector3(8f, 1.6f, -8f), new Vector3(6f, 3f, 6f));
            swamp.GetComponent<BoxCollider>().isTrigger = true;
            swamp.AddComponent<EnviromentSound>().Set("minDelay", 1f).Set("maxDelay", 2f);
            foreach (var sound in new[] { "frogs", "wind" })
            {
                var source = swamp.Child(sound, typeof(AudioSource)).GetComponent<AudioSource>();
                source.playOnAwake = false;
                source.clip = AudioClip.Create(sound, 2f);
            }

            var fan = Build.Root("Fan", typeof(MeshRenderer), typeof(fanRotate));
            fan.transform.position = new Vector3(-4f, 3f, 10f);
            fan.GetComponent<fanRotate>().rotationSpeed = new Vector3(0f, 0f, 180f);
            Effects(fan.transform);
        }

        static GameObject Box(string name, Vector3 position, Vector3 size)
        {
            var go = Build.Root(name, typeof(BoxCollider));
            go.transform.position = position;
            go.GetComponent<BoxCollider>().size = size;
            return go;
        }

        // A radio on a post 4 m to the right, its buttons on a world canvas: three tracks in order and a switch click.
        static void Radio()
        {
            var radio = Box("Radio", new Vector3(4f, 1f, 2f), new Vector3(0.4f, 0.3f, 0.2f));
            var player = radio.AddComponent<SoundPlayer>();
            player.Set("randomOrder", false).Set("switchSound", Build.Clip("click"))
                .Set("playlist", new List<AudioClip> { AudioClip.Create("track 1", 3f), AudioClip.Create("track 2", 3f), AudioClip.Create("track 3", 3f) });
            player.Source.playOnAwake = false;
            var panel = radio.Ui("Panel", typeof(Canvas));
            foreach (var action in new[] { "Play", "Pause", "Stop", "Next", "Previous" })
                Engine.AddPersistentListener(panel.Button("Radio" + action, action).onClick, player, action);
        }

        // Particle helpers around the fan: sparks that fly off and stop, smoke turned at random, a camera circling the fan.
        static void Effects(Transform fan)
        {
            var sparks = Build.Root("Sparks", typeof(CFX_AutoStopLoopedEffect), typeof(CFX_Demo_Translate));
            sparks.transform.position = fan.position;
            sparks.GetComponent<ParticleSystem>().Play();
            sparks.GetComponent<CFX_Demo_Translate>().speed = 1f;
            var smoke = Build.Root("Smoke", typeof(ParticleSystem), typeof(CFX_Demo_RandomDir));
            smoke.transform.position = fan.position + Vector3.down * 3f;
            smoke.GetComponent<ParticleSystem>().Play();
            var view = Build.Root("ViewCamera", typeof(CFX_Demo_RotateCamera));
            view.transform.position = fan.position + new Vector3(0f, 2f, -6f);
            view.GetComponent<CFX_Demo_RotateCamera>().rotationCenter = fan;
        }
    }
}
