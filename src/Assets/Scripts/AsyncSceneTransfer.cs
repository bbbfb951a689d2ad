/*
 * Starts loading the named scene in the background as soon as the object starts. The scene is held
 * back from activating until Transfer is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncSceneTransfer : MonoBehaviour
{
    public string sceneName;
    AsyncOperation async = null;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadSceneAsync());
    }

    IEnumerator loadSceneAsync()
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        // With activation off, the loaded scene waits instead of replacing the current one.
        async.allowSceneActivation = false;
        yield return null;
    }

    public void Transfer()
    {
        // Only valid after Start has run, because async is assigned in the first step of the
        // coroutine that Start launches.
        async.allowSceneActivation = true;
    }
}
