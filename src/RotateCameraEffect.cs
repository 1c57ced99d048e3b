/*
 * After stabilityTime seconds, steps the SmoothFollow angle from 0 up to 170, one step every
 * angleChangeSpeed seconds. With the defaults, the sweep takes about 1.7 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateCameraEffect : MonoBehaviour
{
    public float stabilityTime = 0.2f;
    public float angleChangeSpeed = 0.01f;
	void Start ()
    {
        StartCoroutine(WaitForStability(stabilityTime));
	}

    IEnumerator WaitForStability(float time)
    {
        yield return new WaitForSeconds(time);
        StartCoroutine(SlowEffect(angleChangeSpeed));
    }

    IEnumerator SlowEffect(float time)
    {
        for (int i = 0; i < 171; i++)
        {
            yield return new WaitForSeconds(time);
            GetComponent<SmoothFollow>().angle = i;
        }
    }
}
