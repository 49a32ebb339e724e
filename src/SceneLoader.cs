/*
 * On start, loads the scene named "GameplayScene" asynchronously and replaces the current scenes
 * with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LoadAsyncScene());
    }
 
    IEnumerator LoadAsyncScene()
    {
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("GameplayScene");

        // Yields one frame at a time until loading completes; nothing further runs afterward.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}
