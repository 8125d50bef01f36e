/*
 * A one-shot sound object is moved to the given position and plays the clip. It destroys itself
 * 0.1 s after the clip's length, e.g. 1.6 s for a 1.5 s clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioEffect : MonoBehaviour
{
    private AudioSource _source;
    private void Awake()
    {
        _source = GetComponent<AudioSource>();
    }

    public void SetClip(AudioClip clip, Vector3 pos)
    {
        transform.position = pos;
        _source.clip = clip;

        _source.Play();
        StartCoroutine(DieRoutine(clip.length + 0.1f));
    }

    private IEnumerator DieRoutine(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
