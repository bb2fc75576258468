// The ground, its surfaces, and the ambient things of the level: kill zone, music player, sound zone, fan, effects.
using System.Collections.Generic;
using UnityEngine;

namespace GameHost
{
    public static partial class Level
    {
        static void World()
        {
            Ground(60f);
            // A metal floor, 4 m square, 6 m ahead of the start: its steps sound of metal.
            Box("MetalFloor", new Vector3(0f, -0.45f, 8f), new Vector3(4f, 1f, 4f)).AddComponent<SurfaceIdentifier>().Id = 1;

            // A kill zone 8 m to the left of the start.
            var killZone = Box("KillZone", new Vector3(-8f, 1.1f, 0f), new Vector3(3f, 2f, 3f));
            killZone.GetComponent<BoxCollider>().isTrigger = true;
            killZone.AddComponent<DamageField>().Set("damage", 10f);

            Radio(true);

            // A swamp 8 m right and back: while the player is in it, frogs or wind sound every 1 to 2 s.
            var swamp = Box("Swamp", new Vector3(8f, 1.6f, -8f), new Vector3(6f, 3f, 6f));
            swamp.GetComponent<BoxCollider>().isTrigger = true;
            swamp.AddComponent<EnviromentSound>().Set("minDelay", 1f).Set("maxDelay", 2f);
            foreach (var sound in new[] { "frogs", "wind" }) swamp.Sound(sound, Build.Clip(sound, 2f));

            var fan = Build.Root("Fan", new Vector3(-4f, 3f, 10f), typeof(MeshRenderer), typeof(fanRotate));
            fan.GetComponent<fanRotate>().rotationSpeed = new Vector3(0f, 0f, 180f);
            Effects(fan.transform);
        }

        // The level's concrete ground, its top at height 0.
        static void Ground(float size)
        {
            Box("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(size, 1f, size)).AddComponent<MeshRenderer>().material.mainTexture = Concrete;
        }

        static GameObject Box(string name, Vector3 position, Vector3 size)
        {
            var go = Build.Root(name, position, typeof(BoxCollider));
            go.GetComponent<BoxCollider>().size = size;
            return go;
        }

        // A radio on a post 4 m to the right, its buttons on a world canvas: three tracks (in order, or at random as the
        // game's default) and a switch click.
        static void Radio(bool inOrder)
        {
            var radio = Box("Radio", new Vector3(4f, 1f, 2f), new Vector3(0.4f, 0.3f, 0.2f));
            var player = radio.AddComponent<SoundPlayer>();
            if (inOrder) player.Set("randomOrder", false);
            player.Set("switchSound", Build.Clip("click"))
                .Set("playlist", new List<AudioClip> { Build.Clip("track 1", 3f), Build.Clip("track 2", 3f), Build.Clip("track 3", 3f) });
            player.Source.playOnAwake = false;
            var panel = radio.Ui("Panel", typeof(Canvas));
            foreach (var action in new[] { "Play", "Pause", "Stop", "Next", "Previous" })
                Engine.AddPersistentListener(panel.Button("Radio" + action, action).onClick, player, action);
        }

        // Particle helpers around the fan: sparks that fly off and stop, smoke turned at random, a camera circling the fan.
        static void Effects(Transform fan)
        {
            var sparks = Build.Root("Sparks", fan.position, typeof(CFX_AutoStopLoopedEffect), typeof(CFX_Demo_Translate));
            sparks.GetComponent<ParticleSystem>().Play();
            sparks.GetComponent<CFX_Demo_Translate>().speed = 1f;
            Build.Root("Smoke", fan.position + Vector3.down * 3f, typeof(ParticleSystem), typeof(CFX_Demo_RandomDir)).GetComponent<ParticleSystem>().Play();
            Build.Root("ViewCamera", fan.position + new Vector3(0f, 2f, -6f), typeof(CFX_Demo_RotateCamera)).GetComponent<CFX_Demo_RotateCamera>().rotationCenter = fan;
        }
    }
}
