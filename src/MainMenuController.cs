/*
 * Drives the main menu's quit, resume and new-game actions. New game first deletes the autosave
 * and Data folders under the persistent data path. Both game actions start a loading coroutine,
 * and a non-null loadingCoroutine makes repeat clicks do nothing until loading ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.IO;

/// <summary>
/// A concrete subclass lets the inspector serialize an event that carries a float argument.
/// </summary>
[System.Serializable]
public class FloatEvent : UnityEvent<float> { }

public class MainMenuController : MonoBehaviour
{  
    private const string saveFolder = "autosave";
    private const string dataFolder = "Data";

    private Coroutine loadingCoroutine;

    [SerializeField]
    private UnityEvent onStartLoading;
    [SerializeField]
    private FloatEvent onLoading;    

    private IEnumerator LoadScene(string levelName)
    {
        onStartLoading.Invoke();

        // Real-time waiting ignores Time.timeScale, so the half-second pause holds even while the
        // game is paused.
        yield return new WaitForSecondsRealtime(0.5f);

        var operation = SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
        while (!operation.isDone)
        {
            // Reports the load progress to listeners once per frame until the load is done.
            onLoading.Invoke(operation.progress);
            yield return null;
        }

        loadingCoroutine = null;

    }

    public void Quit()
    {
        Application.Quit();
    }

    public void OnResumeGameClick(string levelName)
    {
        if (loadingCoroutine != null) return;

        loadingCoroutine = StartCoroutine(LoadScene(levelName));
    }

    public void OnNewGameClick(string sceneName)
    {
        if (loadingCoroutine != null) return;
        // Builds a path such as persistentDataPath + "/autosave/".
        var dirPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + saveFolder  + Path.AltDirectorySeparatorChar;
        ClearDirectory(dirPath);
        dirPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + dataFolder + Path.AltDirectorySeparatorChar;
        ClearDirectory(dirPath);
        
        loadingCoroutine = StartCoroutine(LoadScene(sceneName));
    }

    private void ClearDirectory(string path)
    {
        if (Directory.Exists(path))
        {
            // Deletes recursively, and a folder that does not exist is skipped.
            Directory.Delete(path, true);
        }
    }
}
