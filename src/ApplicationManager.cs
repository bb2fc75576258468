/*
 * Persistent bootstrap component that sets up input and screen settings on wake, starts the scene
 * loading flow and routes save, reload and level-change requests through two reusable coroutine
 * controllers. Awake makes sure an EventSystem exists with navigation events off, locks landscape
 * orientation and keeps the object alive across scene loads. Saving has one controller and scene
 * loading the other, so a second request of the same kind is dropped while the first is still
 * running, not queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ApplicationManager : Singleton<ApplicationManager>
{
    private CoroutineController sceneLoadController;
    private CoroutineController saveGameController;
    [SerializeField]
    private string saveName = string.Empty;

    public string SaveName { get { return saveName; } }

    private void Awake()
    {
        EventSystem eventSystem = FindObjectOfType<EventSystem>();
        if (eventSystem != null)
        {
            if (eventSystem.sendNavigationEvents)
            {
                eventSystem.sendNavigationEvents = false;
            }
        }
        else
        {
            // The new EventSystem is parented to this object, so DontDestroyOnLoad below keeps it
            // alive across scenes together with the manager.
            GameObject go = new GameObject("EventSystem",
                new System.Type[] { typeof(EventSystem), typeof(StandaloneInputModule) });
            go.transform.SetParent(transform);
            go.GetComponent<EventSystem>().sendNavigationEvents = false;
        }

        SetupDevice();

        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        // Subscribed in OnEnable and removed in OnDisable, so the handler is detached whenever the
        // manager is disabled.
        EventManager.Instance.OnSceneChanged += SceneLoadManager.Instance.SaveSpawnPoint;
    }

    private void OnDisable()
    {
        EventManager.Instance.OnSceneChanged -= SceneLoadManager.Instance.SaveSpawnPoint;
    }

    private void Start()
    {
        ObjectManager.Instance.PreLoad();
        StartCoroutine(SceneLoadManager.Instance.Start());
    }

    private void SetupDevice()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Screen.autorotateToPortrait = false;
    }

    public void ApplicationQuit()
    {
        Application.Quit();
    }

    public void SaveGame()
    {
        // If the previous save coroutine is still running the call does nothing; otherwise the
        // same controller is set up again with a fresh iterator and started.
        if (saveGameController != null)
        {
            if (saveGameController.Status != CoroutineController.STATUS.Running)
            {
                saveGameController.Setup(CreateGameSave());
                saveGameController.Start();
            }
        }
        else
        {
            saveGameController = this.CreateCoroutineController(CreateGameSave());
            saveGameController.Start();
        }
    }

    private IEnumerator CreateGameSave()
    {
        // Steps run in order, each waiting on what the previous one yields: held items, pick-ups
        // of the loaded scene, then the player's current position and rotation as spawn point, and
        // only then the save and saved events.
        yield return new ItemHolderSaveHandler().Save();
        yield return PickUpManager.Instance.SavePickUpItems(SceneLoadManager.Instance.LoadedSceneName);
        SceneLoadManager.Instance.SaveSpawnPoint(new SpawnPoint(SceneLoadManager.Instance.LoadedSceneName, Singleton<Player>.Instance.transform.position, Singleton<Player>.Instance.transform.rotation));
        EventManager.Instance.SaveGame();
        EventManager.Instance.GameSaved();
    }

    public void ReloadLevel()
    {
        // Reload and ChangeLevel share sceneLoadController, so a reload requested while a level
        // change runs, or the reverse, is ignored.
        if (sceneLoadController != null)
        {
            if (sceneLoadController.Status != CoroutineController.STATUS.Running)
            {
                sceneLoadController.Setup(SceneLoadManager.Instance.Reload());
                sceneLoadController.Start();
            }
        }
        else
        {
            sceneLoadController = this.CreateCoroutineController(SceneLoadManager.Instance.Reload());
            sceneLoadController.Start();
        }
    }

    public void ChangeLevel(SpawnPoint point)
    {
        if (sceneLoadController != null)
        {
            if (sceneLoadController.Status != CoroutineController.STATUS.Running)
            {
                sceneLoadController.Setup(SceneLoadManager.Instance.Load(point));
                sceneLoadController.Start();
            }
        }
        else
        {
            sceneLoadController = this.CreateCoroutineController(SceneLoadManager.Instance.Load(point));
            sceneLoadController.Start();
        }
    }
}
