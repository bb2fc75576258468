// Weapons: the weapon models (prefabs with their animator controllers), the player's and HUD's parts, the enemy,
// the explosives with their detonators, a plank bullets go through and a radiation zone.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Weaponry;
using static UnityEngine.AnimatorConditionMode;

namespace GameHost
{
    public static partial class Level
    {
        const int WeaponLayer = 8, RadiationLayer = 10, EnemyLayer = 11;

        // The models under the database's ModelPath values, the layers of weapons (hidden when scoped) and of radiation zones.
        static void WeaponPrefabs()
        {
            Engine.SetLayerName(WeaponLayer, "Weapon");
            Engine.SetLayerName(9, "CameraHide");
            Engine.SetLayerName(RadiationLayer, "Radiation");
            var shell = Engine.CreatePrefab("Shell");
            shell.AddComponent<BoxCollider>().size = Vector3.one * 0.02f;
            shell.AddComponent<Rigidbody>();
            Model<AssaultRifle>("AssaultRifle", shell, 0.1f, 1.5f, true).Sight(GunSight.TYPE.ReflexSight, "reflex sight", 1, -3f);
            Model<Pistol>("Pistol", shell, 0.25f, 1f, false);
            Model<Shotgun>("Shotgun", shell, 0.5f, 0.5f, false).Set("roundsCount", 6);
            Model<SniperRifle>("SniperRifle", shell, 1f, 2f, false).Sight(GunSight.TYPE.Sniper, "sniper scope", 3, -5f);
        }

        static T Model<T>(string name, GameObject shell, float fire, float reload, bool automatic) where T : Weapon
        {
            var go = Engine.CreatePrefab(name);
            go.layer = WeaponLayer;
            go.AddComponent<AudioSource>().playOnAwake = false;
            var weapon = go.AddComponent<T>();
            go.GetComponent<Animator>().runtimeAnimatorController = WeaponController(fire, reload, automatic, weapon is Shotgun);
            var audio = weapon.Get<WeaponAudio>("audioSound");
            foreach (var clip in new[] { "fire", "reload", "empty", "retrieve", "putaway", "reloadDone" })
                if (audio.GetType().GetField(clip) != null) audio.Set(clip, Build.Clip(name + " " + clip));
            weapon.Set("flash", go.Child("MuzzleFlash", typeof(Light), typeof(MuzzleFlash)).GetComponent<MuzzleFlash>())
                .Set("crosshairView", new CrosshairSetup { sprite = Build.Sprite(name + " crosshair") });
            // The port beside the gun, clear of the player's body, throwing the shells to the right.
            var port = go.Child("ShellPort").transform;
            port.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
            port.localRotation = Quaternion.LookRotation(Vector3.right);
            weapon.Get<AmmoShell>("ammoShell").Set("prefab", shell).Set("ejectSpawnPoint", port).Set("ejectPower", 1.5f);
            Engine.RegisterResource("Weapons/" + name, go);
            return weapon;
        }

        static void Sight(this Weapon weapon, GunSight.TYPE type, string view, int steps, float offset)
        {
            var sight = weapon.GetComponent<GunSight>() ?? weapon.gameObject.AddComponent<GunSight>();
            sight.Set("type", type).Set("scopeView", Build.Sprite(view)).Set("zoomStepCount", steps).Set("fovOffset", offset);
        }

        // The controller asset: clip lengths in seconds, the fire states played at the FireRate speed, reload state by state
        // (one shell a loop) for a shotgun.
        static RuntimeAnimatorController WeaponController(float fire, float reload, bool automatic, bool shellByShell)
        {
            var c = new RuntimeAnimatorController();
            var idle = c.AddState("Idle", 1f, true);
            var reloading = c.AddState("Reload", reload, shellByShell);
            reloading.AddStateMachineBehaviour<ReloadStateHandler>();
            idle.AddTransition(reloading).AddCondition(If, 0f, "Reload");
            if (shellByShell) reloading.AddTransition(idle).AddCondition(IfNot, 0f, "Reload");
            else reloading.AddTransition(idle, true);
            Fire(c, idle, fire, automatic);
            var zoomIn = c.AddState("ZoomIn", 0.2f);
            zoomIn.AddStateMachineBehaviour<ZoomInStateHandler>();
            idle.AddTransition(zoomIn).AddCondition(If, 0f, "ZoomOn");
            var zoomed = c.AddState("Zoomed", 1f, true);
            zoomIn.AddTransition(zoomed, true);
            var zoomOut = c.AddState("ZoomOut", 0.2f);
            zoomOut.AddStateMachineBehaviour<ZoomOutStateHandler>();
            zoomed.AddTransition(zoomOut).AddCondition(If, 0f, "ZoomOff");
            zoomOut.AddTransition(idle, true);
            Fire(c, zoomed, fire, automatic);
            var run = c.AddState("Run", 1f, true);
            idle.AddTransition(run).AddCondition(If, 0f, "Run");
            run.AddTransition(idle).AddCondition(IfNot, 0f, "Run");
            foreach (var silencer in new[] { "AttachSilencer", "DetachSilencer" })
            {
                var s = c.AddState(silencer, 0.5f);
                idle.AddTransition(s).AddCondition(If, 0f, silencer);
                s.AddTransition(idle, true);
            }
            var putAway = c.AddState("PutAway", 0.3f);
            putAway.AddStateMachineBehaviour<PutAwayStateHandler>();
            c.AddAnyStateTransition(putAway).AddCondition(If, 0f, "PutAway");
            putAway.AddTransition(c.AddState("Hidden", 1f, true), true);
            var retrive = c.AddState("Retrive", 0.3f);
            c.AddAnyStateTransition(retrive).AddCondition(If, 0f, "Retrive");
            retrive.AddTransition(idle, true);
            return c;
        }

        // Firing from a state and back: an automatic loops while Fire is held, the others play the shot once.
        static void Fire(RuntimeAnimatorController c, AnimatorState from, float length, bool automatic)
        {
            var fire = c.AddState(from.name + "Fire", length, automatic);
            fire.speedParameter = "FireRate";
            fire.AddStateMachineBehaviour<FireStateHandler>();
            from.AddTransition(fire).AddCondition(If, 0f, "Fire");
            if (automatic) fire.AddTransition(from).AddCondition(IfNot, 0f, "Fire");
            else fire.AddTransition(from, true);
        }

        // The player as a detonators' target with its bullet tracer; the binoculars' zoom controls.
        static void PlayerWeapons(GameObject player)
        {
            player.AddComponent<TargetMarker>().Set("targetShift", new Vector3(0f, 0.5f, 0f));
            player.AddComponent<BulletTracer>();
            var hud = player.GetComponentInChildren<UIManager>(true).gameObject;
            var binoculars = hud.GetComponentInChildren<Binoculars>(true);
            Button zoomIn = hud.Button("BinocularsZoomIn", "+"), zoomOut = hud.Button("BinocularsZoomOut", "-");
            binoculars.Set("zoomText", binoculars.gameObject.Text("BinocularsZoom", "")).Set("zoomIn", zoomIn).Set("zoomOut", zoomOut);
            binoculars.gameObject.Icon("BinocularsFrame", "binoculars");
            // The layout editor moves the zoom buttons too (after the others, so saved layouts keep their order).
            var layout = hud.GetComponent<GameUI>();
            layout.Set("gameButton", layout.Get<RectTransform[]>("gameButton").Concat(new[] { (RectTransform)zoomIn.transform, (RectTransform)zoomOut.transform }).ToArray());
        }

        // The enemy, the charges with their detonators, a crate to push, a plank and a radiation zone.
        static void Weapons()
        {
            EnemyTarget();
            // Between the ore vein and the enemy: a shot from the vein goes through it, weakened.
            var plank = Build.Root("Plank", new Vector3(1.75f, 1f, 12.35f), typeof(BoxCollider), typeof(Decorations.BallisticObject));
            plank.GetComponent<BoxCollider>().size = new Vector3(1.2f, 2f, 0.1f);
            plank.transform.rotation = Quaternion.Euler(0f, 334f, 0f);
            Charge("LaserMine", new Vector3(12f, 0.5f, 0f)).Detonator<LaserDetonator>("Laser", new Vector3(10f, 1f, 2f))
                .Set("hitMask", (LayerMask)~(1 << LayerHelper.IGNORERAYCAST)).transform.rotation = Quaternion.LookRotation(Vector3.right);
            Build.Root("LaserPost", new Vector3(16f, 1f, 2f), typeof(BoxCollider));
            var trip = Charge("TripMine", new Vector3(22f, 0.5f, 0f)).Detonator<TriggerDetonator>("TripWire", new Vector3(22f, 1f, 2f));
            var tripWire = trip.gameObject.AddComponent<BoxCollider>();
            tripWire.isTrigger = true;
            tripWire.size = new Vector3(1f, 2f, 2f);
            var wire = Charge("WireMine", new Vector3(12f, 0.5f, 12f)).Detonator<WireDetonator>("Wire", new Vector3(10f, 0.5f, 14f));
            wire.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            wire.Set("target", Build.Root("WireEnd", new Vector3(14f, 0.5f, 14f)).transform);
            Build.Root("Crate", new Vector3(13f, 0.5f, -1f), typeof(BoxCollider), typeof(Rigidbody)).GetComponent<Rigidbody>().mass = 10f;

            var zone = Build.Root("RadiationZone", new Vector3(-12f, 0.5f, 12f), typeof(SphereCollider));
            zone.layer = RadiationLayer;
            zone.GetComponent<SphereCollider>().radius = 3f;
            zone.GetComponent<SphereCollider>().isTrigger = true;
        }

        // The target: it bleeds, dies, and its body (a box) can then be looked at and looted.
        static void EnemyTarget()
        {
            var go = Build.Root("Enemy", new Vector3(0f, 1f, 16f), typeof(BoxCollider), typeof(Rigidbody), typeof(MeshRenderer), typeof(SaveKey), typeof(Enemy));
            go.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
            // Out of the item mask (layer 0): bullets hit it, the look ray does not; its body is offered by its view field.
            go.layer = EnemyLayer;
            go.GetComponent<Rigidbody>().mass = 80f;
            go.GetComponent<SaveKey>().Set("itemIndex", 7);
            go.GetComponent<Box>().Set("m_name", Build.Bundle("Bandit", "Бандит")).Set("m_icon", Build.Sprite("bandit"))
                .Set("m_openSound", Build.Clip("search body")).Set("m_closeSound", Build.Clip("leave body"));
            go.Child("EnemyView", typeof(SphereCollider), typeof(ViewField)).GetComponent<SphereCollider>().radius = 2f;
            go.Child("EnemyDamage", typeof(SphereCollider), typeof(DamageField)).GetComponent<SphereCollider>().radius = 1.2f;
            go.GetComponent<Enemy>().Set("hpView", go.Ui("EnemyHealth", typeof(Canvas)).Bar("Health", "enemy health"));
        }

        // A charge that explodes when its detonator (a separate object, wired to it) goes off.
        static Explosive Charge(string name, Vector3 position)
        {
            var go = Build.Root(name, position, typeof(Explosive));
            var blast = go.Child("Blast", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            var explosive = go.GetComponent<Explosive>().Set("damageRadius", 5f).Set("explosionMask", (LayerMask)1)
                .Set("damageOverDistance", AnimationCurve.Linear(0f, 60f, 1f, 5f)).Set("forceOverDistance", AnimationCurve.Linear(0f, 100f, 1f, 10f));
            Engine.AddPersistentListener(explosive.Get<UnityEngine.Events.UnityEvent>("onExplosion"), blast, "Play");
            return explosive;
        }

        static T Detonator<T>(this Explosive explosive, string name, Vector3 position) where T : MonoBehaviour
        {
            var detonator = Build.Root(name, position, typeof(T)).GetComponent<T>();
            Engine.AddPersistentListener(detonator.Get<UnityEngine.Events.UnityEvent>("onTrigger"), explosive, "Explode");
            return detonator;
        }
    }
}
