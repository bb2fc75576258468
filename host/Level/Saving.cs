// Level1's saving things: a save terminal, a checkpoint, a door and a passage (yes/no link) to Level2, a hatch whose
// lever's state is kept (StateSaver) and a crate whose pose is kept (PositionSaver).
using System.Collections.Generic;
using Interactables;
using UnityEngine;
using UnityEngine.Events;

namespace GameHost
{
    public static partial class Level
    {
        static SpawnPointData s_SpawnPoints;

        static void Saving()
        {
            Box("SaveTerminal", new Vector3(-5f, 1f, -7f), new Vector3(0.6f, 2f, 0.4f)).AddComponent<SaveButton>()
                .Set("m_name", Build.Bundle("Save terminal", "Терминал сохранения"));

            // A 4 m square 12 m behind the start: walking in saves.
            Box("CheckPoint", new Vector3(0f, 1f, -12f), new Vector3(4f, 2f, 4f)).AddComponent<CheckPoint>();

            Door("DoorToLevel2", new Vector3(-8f, 1f, -18f), true);
            var link = Door("Passage", new Vector3(-14f, 1f, -8f), true).Child("Link", typeof(BoxCollider), typeof(Link.Link));
            link.GetComponent<BoxCollider>().isTrigger = true;
            link.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 4f);
            link.GetComponent<Link.Link>().Set("text", Build.Bundle("Go to Level 2?", "Перейти на уровень 2?")).Set("panel", LinkWindow());

            // A hatch 2 m up (a SaveKey index of its own: 1 box, 2 trader, 3 workbench, 7 enemy) with a crate on it; the lever opens it.
            var hatch = Build.Root("Hatch", new Vector3(8f, 0f, -16f), typeof(SaveKey), typeof(StateSaver));
            hatch.GetComponent<SaveKey>().Set("itemIndex", 10);
            var lid = hatch.Child("HatchLid", typeof(BoxCollider));
            lid.transform.localPosition = new Vector3(0f, 2f, 0f);
            lid.GetComponent<BoxCollider>().size = new Vector3(2f, 0.2f, 2f);
            var lamp = hatch.Child("HatchLamp", typeof(Light));
            lamp.SetActive(false);
            var opened = new StateSaverLoadingEvent().Set("stateName", "open").Set("onStateLoaded", new UnityEvent());
            Open(opened.OnStateLoaded, lid, lamp);
            hatch.GetComponent<StateSaver>().Set("events", new List<StateSaverLoadingEvent> { opened });
            var lever = Box("HatchLever", new Vector3(6f, 1f, -16f), new Vector3(0.2f, 1f, 0.2f)).AddComponent<InteractableObject>()
                .Set("objectName", Build.Bundle("Hatch lever", "Рычаг люка"));
            Engine.AddPersistentListener(lever.OnInteraction, hatch.GetComponent<StateSaver>(), "AddState", "open");
            Open(lever.OnInteraction, lid, lamp);

            var crate = Box("HatchCrate", new Vector3(8f, 2.6f, -16f), Vector3.one);
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<PositionSaver>().GetComponent<UniqueId>().Set("key", "Level1 hatch crate").Set("id", 1);
        }

        static void Open(UnityEvent e, GameObject lid, GameObject lamp)
        {
            Engine.AddPersistentListener(e, lid, "SetActive", false);
            Engine.AddPersistentListener(e, lamp, "SetActive", true);
        }

        // A door to the other level, as the editor's teleport tool sets it: the branch's hash and the way through it.
        static GameObject Door(string name, Vector3 position, bool forward)
        {
            var door = Box(name, position, new Vector3(1.5f, 2f, 0.2f));
            door.AddComponent<Teleport>().Set("m_name", Build.Bundle(forward ? "Door to Level 2" : "Door to Level 1", forward ? "Дверь на уровень 2" : "Дверь на уровень 1"))
                .Set("spawnPointData", SpawnPoints).Set("moveForward", forward).Set("spawnPointHash", SpawnPoints.spawnPointList[0].GetHashCode());
            return door;
        }

        // The teleport tool's asset: Level1's side (in front of its door) and Level2's arrival.
        static SpawnPointData SpawnPoints
        {
            get
            {
                if (s_SpawnPoints) return s_SpawnPoints;
                s_SpawnPoints = ScriptableObject.CreateInstance<SpawnPointData>();
                var branch = new SpawnPointData.SpawnPointBranch(Scenes.Level1, Scenes.Level2);
                branch.from.playerPosition = new Vector3(-8f, 1f, -16f);
                branch.from.playerRotation = Quaternion.identity;
                branch.to.playerPosition = new Vector3(0f, 1f, -3f);
                branch.to.playerRotation = Quaternion.identity;
                s_SpawnPoints.spawnPointList.Add(branch);
                return s_SpawnPoints;
            }
        }

        // The link's yes/no window prefab.
        static Link.ModalWindow LinkWindow()
        {
            var window = Build.UiPrefab("LinkWindow", typeof(Canvas));
            return window.AddComponent<Link.ModalWindow>().Set("textField", window.Text("Question", ""))
                .Set("yesButton", window.Button("Yes", "Yes", "Да")).Set("noButton", window.Button("No", "No", "Нет"));
        }
    }
}
