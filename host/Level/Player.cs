// The Player rig: the first-person kit, the survival handlers, the camera with the flashlight, footstep surfaces.
using System.Collections.Generic;
using System.Linq;
using ColorTransition;
using QuestSystem;
using UnityEngine;
using UnityEngine.Audio;

namespace GameHost
{
    public static partial class Level
    {
        // The ground's texture, which the footstep table knows as concrete.
        static readonly Texture Concrete = new Texture2D(1, 1) { name = "concrete" };

        // The rig with its HUD, the quest log's holder and the weapons' parts.
        static void Player()
        {
            // A single object carries the controller, input, damage, survival handlers, footsteps,
            // DamageSelf and the quest holder together.
            var go = Build.Root("Player", new Vector3(0f, 1f, 0f), typeof(FPPlayerEventHandler), typeof(FPInputMobile), typeof(FPController), typeof(FPPlayerDamageHandler),
                typeof(Player), typeof(HungryHandler), typeof(BleedingHandler), typeof(RadiationHandler), typeof(ToxicityHandler),
                typeof(FootStepManager), typeof(DamageSelf), typeof(PlayerQuestsHolder));
            // The "Player" tag and PLAYERLAYER mark this object as the player for other code.
            go.tag = "Player";
            go.layer = LayerHelper.PLAYERLAYER;
            // The AudioSource is not in the list above, yet it is read here. playOnAwake false
            // keeps it silent at start.
            go.GetComponent<AudioSource>().playOnAwake = false;
            go.GetComponent<DamageSelf>().Set("damage", 25f);

            var camera = go.Child("Camera", typeof(Camera), typeof(FPCamera));
            // The MainCamera tag makes this the camera that Camera.main returns. It sits 0.7 above
            // the rig's origin.
            camera.tag = "MainCamera";
            camera.transform.localPosition = new Vector3(0f, 0.7f, 0f);
            var light = camera.Child("Flashlight", typeof(Light), typeof(FlashLight));
            light.GetComponent<Light>().intensity = 1.5f;
            // The flashlight starts switched off with an intensity of 1.5. helpMsg is the
            // localized text about a flat battery.
            light.GetComponent<Light>().enabled = false;
            light.GetComponent<FlashLight>().Set("helpMsg", Build.Bundle("The battery is flat: use a battery", "Батарейка села: используйте батарейку"));

            var player = go.GetComponent<Player>();
            player.Set("playerName", Build.Bundle("Stalker", "Сталкер")).Set("money", 500f).Set("flashLight", light.GetComponent<FlashLight>());
            // The energy handler is reached through the Player's field, and its reduce and growth
            // speeds are set there.
            player.Get<EnergyHandler>("energyHandler").Set("reduceEnergySpeed", 10f).Set("growthEnergySpeed", 5f);

            var hungry = go.GetComponent<HungryHandler>();
            // Hunger and thirst take the same settings except speed, where thirst runs at 2
            // against hunger's 1. In the yellow state the damage is 1 with delay 2, and in the red
            // state it is 3 with delay 1.
            hungry.HungryLevel.Set("hungrySpeed", 1f).Set("yellowStateDamage", new DamageData { damage = 1f, delay = 2f }).Set("redStateDamage", new DamageData { damage = 3f, delay = 1f });
            hungry.ThirstyLevel.Set("hungrySpeed", 2f).Set("yellowStateDamage", new DamageData { damage = 1f, delay = 2f }).Set("redStateDamage", new DamageData { damage = 3f, delay = 1f });

            var ringing = camera.Sound("Ears", Build.Clip("ringing", 3f));
            // Both snapshots are created here under the names "Normal" and "Contusion".
            ringing.gameObject.AddComponent<AudioMixedController>().Set("ringing", ringing).Set("normal", new AudioMixerSnapshot { name = "Normal" }).Set("contusion", new AudioMixerSnapshot { name = "Contusion" });

            var bleedingSound = go.Sound("BleedingSound", Build.Clip("heartbeat"));
            var bleedingData = new List<BleedingHandler.BleedingData>();
            // All four damage types share one linear curve from 0 damage at 0 to 1 at 20, so 10
            // damage gives a bleeding chance of 0.5.
            foreach (var type in new[] { DamageInfo.DamageType.Unknown, DamageInfo.DamageType.Bullet, DamageInfo.DamageType.Explosion, DamageInfo.DamageType.Physical })
                bleedingData.Add(new BleedingHandler.BleedingData { type = type, bleedingChanceOverDamage = AnimationCurve.Linear(0f, 0f, 20f, 1f) });
            // Bleeding is shown yellow from a ratio of 0 and red from a ratio of 0.5.
            go.GetComponent<BleedingHandler>().Set("bleedingSound", bleedingSound).Set("data", bleedingData).Set("states", new List<BleedingHandler.State>
            {
                new BleedingHandler.State().Set("color", Color.yellow).Set("minRatio", 0f),
                new BleedingHandler.State().Set("color", Color.red).Set("minRatio", 0.5f),
            });

            // Only the Concrete surface lists a texture, the ground's Concrete texture. Metal has
            // sounds but no textures.
            go.GetComponent<FootStepManager>().surfaceTypes = new List<FootStepManager.SurfaceType>
            {
                new FootStepManager.SurfaceType { SurfaceName = "Concrete", Sounds = Clips("concrete step 1", "concrete step 2"), Textures = new List<Texture> { Concrete } },
                new FootStepManager.SurfaceType { SurfaceName = "Metal", Sounds = Clips("metal step 1", "metal step 2") },
            };
            Hud(go);
            PlayerWeapons(go);
        }

        /// <summary>
        /// Turns the names into clips in order through Build.Clip.
        /// </summary>
        static List<AudioClip> Clips(params string[] names) { return names.Select(n => Build.Clip(n)).ToList(); }
    }
}
