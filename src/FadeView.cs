/*
 * Fades a full-screen Image from black to clear as soon as the object wakes. On request it fades
 * back to black while turning down the audio. Both coroutines step by Time.deltaTime over _time
 * seconds and raise the same onFadeFinished callback at the end, so a listener cannot tell which
 * fade finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FadeView : MonoBehaviour
{

    public static FadeView instance;

    private Image _image;

    [SerializeField] private float _time = .2f;

    public System.Action onFadeFinished;

    private void Awake()
    {
        instance = this;
        _image = GetComponent<Image>();

        StartCoroutine(FadeInRoutine());
    }

    private IEnumerator FadeInRoutine()
    {
        float count = 0;
        Color start = Color.black;
        Color end = new Color(0, 0, 0, 0);

        do
        {
            _image.color = Color.Lerp(start, end, count / _time);
            yield return null;
            count += Time.deltaTime;
        } while (count <= _time);

        // The loop writes the color before advancing count, so its last write stops short of the
        // end value; this line snaps the image fully clear.
        _image.color = end;

        onFadeFinished?.Invoke();
    }

    private IEnumerator FadeOutRoutine()
    {
        float count = 0;
        Color start = new Color(0, 0, 0, 0);
        Color end = Color.black;

        // Sources are collected once, so ones created during the fade keep their volume; the null
        // check skips any destroyed in the meantime.
        var sources = FindObjectsOfType<AudioSource>();

        do
        {
            _image.color = Color.Lerp(start, end, count / _time);
            yield return null;
            count += Time.deltaTime;

            foreach(var source in sources)
            {
                if (source != null)
                    source.volume = 1 - count / _time;
            }

        } while (count <= _time);

        _image.color = end;

        onFadeFinished?.Invoke();

    }

    public void FadeOut()
    {
        StartCoroutine(FadeOutRoutine());
    }
}
