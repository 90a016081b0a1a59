using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class inicial : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        StartCoroutine(abertura());
    }
    /// <summary>
    /// Keeps the intro up for 22 seconds, then starts the first level "fase01".
    /// </summary>
    IEnumerator abertura()
    {

        yield return new WaitForSeconds(22);
        SceneManager.LoadScene("fase01");
    }
}
