/*
 * Coordinates scene switches through one shared instance: Start restores the saved scene or adopts
 * the active one, Load moves to a new spawn point, and Reload reloads the current point's scene.
 * Each coroutine keeps LevelLoading true while it runs, raises OnLevelLoading around its work and
 * reports async progress through OnUpdateLoadingProgress. They share defaultPoint, the last
 * requested point, and loadedSceneName, whose pick-up items Load removes before leaving. Each
 * coroutine then creates the pick-up items for its scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Handles scene loading
/// </summary>
public class SceneLoadManager
{
    const string saveName = "playerLocation";

    /// <summary>
    /// Spawn point of the scene most recently requested; Reload reloads its scene, so Start or Load
    /// must have run first.
    /// </summary>
    SpawnPoint defaultPoint;
    /// <summary>
    /// Scene whose pick-up items currently exist; Load removes them by this name before switching.
    /// </summary>
    string loadedSceneName;

    public delegate void UpdateProgress(float progress);
    /// <summary>
    /// Raised with true when a load begins, and with false only after the scene's pick-up items
    /// have been created.
    /// </summary>
    public Action<bool> OnLevelLoading;
    public UpdateProgress OnUpdateLoadingProgress;

    public SceneLoadManager() { }
    static readonly SceneLoadManager instance = new SceneLoadManager();
    public static SceneLoadManager Instance
    {
        get { return instance; }
    }

    public string LoadedSceneName
    {
        get
        {
            return loadedSceneName;
        }

    }

    /// <summary>
    /// Set true on entry to Start, Load or Reload and false at each one's end; only those
    /// coroutines set it.
    /// </summary>
    public bool LevelLoading
    {
        get;
        private set;
    }

    /// <summary>
    /// Save current spawn point
    /// </summary>
    /// <param name="point"></param>
    public void SaveSpawnPoint(SpawnPoint point)
    {
        // Stores the point under saveName and writes the save at once, so Start and Reload can
        // read it back.
        PlayerSaveManager.AddSave(saveName, point);
        PlayerSaveManager.WriteSave();
    }

    /// <summary>
    /// Initial extra level loading
    /// </summary>
    public IEnumerator Start()
    {
        LevelLoading = true;

        if (OnLevelLoading != null)
            OnLevelLoading(true);

        // fixes the snap
        yield return new WaitForEndOfFrame();
        Singleton<AudioManager>.Instance.MuteSound(true);
        
        // check player position
        SpawnPoint point = PlayerSaveManager.LoadSave<SpawnPoint>(saveName);

        // With a saved point, that point's scene is loaded asynchronously; without one, the active
        // scene and the player's current transform become defaultPoint and no scene is loaded.
        if (point != null)
        {
            // load the level
            defaultPoint = point;

            if (OnLevelLoading != null)
                OnLevelLoading(true);

            yield return null;

            // Pick-up items are created only after ItemDatabase reports Ready, polled once per
            // frame.
            while (!Singleton<ItemDatabase>.Instance.Ready)
            {
                yield return null;
            }

            // start scene async
            AsyncOperation load = SceneManager.LoadSceneAsync(point.sceneName);
            // The loop stops as soon as isDone is true, so the last progress value it reports can
            // be below 1.
            while (!load.isDone)
            { 
                if (OnUpdateLoadingProgress != null)
                    OnUpdateLoadingProgress(load.progress);
                yield return null;
            }
            
            yield return PickUpManager.Instance.CreatePickUpItems(point.sceneName);

            EventManager.Instance.SceneChanged(point);

            loadedSceneName = defaultPoint.sceneName;

            if (OnLevelLoading != null)
                OnLevelLoading(false);
        }
        else
        {

            defaultPoint = new SpawnPoint(SceneManager.GetActiveScene().name, Singleton<Player>.Instance.transform.position, Singleton<Player>.Instance.transform.rotation);


            if (OnLevelLoading != null)
                OnLevelLoading(true);

            yield return null;


            while (!Singleton<ItemDatabase>.Instance.Ready)
            {
                yield return null;
            }
            yield return PickUpManager.Instance.CreatePickUpItems(defaultPoint.sceneName);

            loadedSceneName = defaultPoint.sceneName;

            if (OnLevelLoading != null)
                OnLevelLoading(false);
        }
        
        Singleton<AudioManager>.Instance.MuteSound(false);
        LevelLoading = false;
    }


    /// <summary>
    /// Loads requested level and loads all PickUp items
    /// </summary>
    /// <param name="point"></param>
    public IEnumerator Load(SpawnPoint point)
    {
        LevelLoading = true;
        defaultPoint = point;

        if (OnLevelLoading != null)
            OnLevelLoading(true);

        // Realtime waits keep this coroutine advancing even when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);

        // Item holders are saved and the old scene's pick-ups removed while loadedSceneName still
        // names the scene being left.
        yield return new ItemHolderSaveHandler().Save();
        yield return PickUpManager.Instance.RemovePickUpItems(loadedSceneName);

        EventManager.Instance.SaveGame();

        // Lifts the player 9999 units above its current position before the new scene starts
        // loading.
        Singleton<Player>.Instance.FPController.SetPosition(Singleton<Player>.Instance.transform.position + Vector3.up * 9999);

        // start scene async
        AsyncOperation load = SceneManager.LoadSceneAsync(point.sceneName);
        while (!load.isDone)
        {
            if (OnUpdateLoadingProgress != null)
                OnUpdateLoadingProgress(load.progress);
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        yield return new WaitForSecondsRealtime(0.2f);


        yield return PickUpManager.Instance.CreatePickUpItems(point.sceneName);

        EventManager.Instance.SceneChanged(point);

        // Updated only after the new pick-ups exist, so the next Load removes the right scene's
        // items.
        loadedSceneName = point.sceneName;

        if (OnLevelLoading != null)
            OnLevelLoading(false);

        EventManager.Instance.GameSaved();
        LevelLoading = false;
    }

    /// <summary>
    /// Reloads the scene of the current spawn point
    /// </summary>
    public IEnumerator Reload()
    {
        // Reloads defaultPoint's scene without saving or removing pick-ups first; loadedSceneName
        // is left as it is because the scene name does not change.
        LevelLoading = true;

        if (OnLevelLoading != null)
            OnLevelLoading(true);

        // start scene async
        AsyncOperation load = SceneManager.LoadSceneAsync(defaultPoint.sceneName);
        while (!load.isDone)
        {
            if (OnUpdateLoadingProgress != null)
                OnUpdateLoadingProgress(load.progress);
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        yield return new WaitForSecondsRealtime(0.2f);


        yield return PickUpManager.Instance.CreatePickUpItems(defaultPoint.sceneName);
        EventManager.Instance.LevelReloadEnd();

        // SceneChanged gets the saved spawn point when one exists, and defaultPoint only when
        // nothing is saved.
        SpawnPoint point = PlayerSaveManager.LoadSave<SpawnPoint>(saveName);
        if(point != null)
        {
            EventManager.Instance.SceneChanged(point);
        }
        else
        {
            EventManager.Instance.SceneChanged(defaultPoint);
        }

        if (OnLevelLoading != null)
            OnLevelLoading(false);

        Singleton<AudioManager>.Instance.MuteSound(false);

        LevelLoading = false;
    }
}
