/*
 * Starts a coroutine that only waits five seconds and then ends without loading any scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ganhou : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(abertura());
    }
    IEnumerator abertura()
    {

        yield return new WaitForSeconds(5);
    }

}
