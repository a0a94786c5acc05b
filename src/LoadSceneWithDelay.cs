/*
 * Waits delay seconds of scaled time after start, then loads the scene at build index sceneIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneWithDelay : MonoBehaviour
{
    public int sceneIndex = 1;
    public float delay = 3f;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneIndex);
    }
}
