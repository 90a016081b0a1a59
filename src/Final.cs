using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Final : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        StartCoroutine(abertura());
    }
    /// <summary>
    /// Shows this screen for 6 seconds, then goes back to the "Abertura" scene.
    /// </summary>
    IEnumerator abertura()
    {

        yield return new WaitForSeconds(6);
        SceneManager.LoadScene("Abertura");
    }
}
