/*
 * Animates a horizontal gauge from empty to full over about three seconds, then loads the scene at
 * build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

    public Image i_gauge;

    // Use this for initialization
    void Start () {
        i_gauge.transform.localScale = new Vector3 (0, 1, 1);
        StartCoroutine (Loadings ());
    }

    IEnumerator Loadings () {
        float time = 0;
        while (true) {
            // Dividing by 3 makes the scale reach 1 after about three seconds; the last frame can
            // push it slightly past 1.
            time += Time.deltaTime / 3;
            i_gauge.transform.localScale = new Vector3 (time, 1, 1);

            if (time >= 1) {
                SceneManager.LoadScene (1);
                break;
            }
            yield return null;
        }
    }
}
