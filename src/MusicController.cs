/*
 * Plays an intro on the first source, then loops a base clip on every source together. In three-
 * or four-player games it mutes some sources and fades one back in after each death, so the music
 * builds as players drop out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    [SerializeField] private AudioSource[] _sources;
    [SerializeField] private AudioClip _baseClip;

    

    int _currentIndex = 0;

    private void Start()
    {
        StartCoroutine(LateStartRoutine());
    }

    private IEnumerator LateStartRoutine()
    {
        // Waiting two frames lets GameController spawn actors in its Start and set numberOfPlayers
        // before the player check below.
        yield return null;
        yield return null;

        _sources[0].Play();

        // The intro clip's length sets the wait, so the layered loop starts right as it ends.
        yield return new WaitForSeconds(_sources[0].clip.length);


        _sources[0].Stop();
        _sources[0].clip = _baseClip;

        foreach(var s in _sources)
        {
            s.loop = true;
            s.Play();
        }

        // If it's only two players, they are player 1 and 3
        if(GameData.numberOfPlayers > 2)
        {
            // turn off source for player 3
            if(GameData.numberOfPlayers >= 3)
            {
                _sources[2].volume = 0;
                // With three players, source 2 is muted and the first death fades it in. With
                // four, sources 1 and 2 are muted and _currentIndex ends at 1, so deaths fade in
                // source 1 and then source 2.
                _currentIndex = 2;
            }

            if (GameData.numberOfPlayers == 4)
            {
                _sources[1].volume = 0;
                _currentIndex = 1;
            }

            foreach (var actor in GameController.instance.actors)
            {
                actor.onDie += OnActorDie;
            }
        }
    }

    private void OnActorDie(PlayerIndex who_died, PlayerIndex who_killed, AttackType type, Vector3 pos)
    {
        // This guard stops at the end of the array once every layer has been raised.
        if (_currentIndex >= _sources.Length)
            return;

        StartCoroutine(IncreaseVolume(_sources[_currentIndex]));
        _currentIndex++;
    }

    private IEnumerator IncreaseVolume(AudioSource audioSource)
    {
        float count = 0;
        float time = .5f;

        do
        {
            yield return null;
            count += Time.deltaTime;

            // Volume rises linearly from zero to one over half a second, then is set to exactly
            // one.
            audioSource.volume = count / time;
        } while (count <= time);

        audioSource.volume = 1;
    }

    private void OnDestroy()
    {
        // Same condition as the subscription, so it unhooks only in games where hooks were added;
        // destroyed actors are skipped.
        if(GameData.numberOfPlayers > 2 && GameController.instance != null)
        {
            foreach (var actor in GameController.instance.actors)
            {
                if (actor == null)
                    continue;

                actor.onDie -= OnActorDie;
            }
        }
    }
}
