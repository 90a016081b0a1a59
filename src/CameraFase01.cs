/*
 * Waits fifteen seconds after the scene starts, then loads the "fase02" scene, with no other
 * behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraFase01 : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(abertura());
    }

    IEnumerator abertura()
    {
        yield return new WaitForSeconds(15f);
        SceneManager.LoadScene("fase02");
    }
}
