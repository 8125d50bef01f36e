/*
 * A singleton plays one-shot positional sounds. Each handler picks a random clip from its
 * inspector array and spawns an AudioEffect at a position. Subscription waits one frame, so every
 * object present at scene load has already run Start. Only the actors, obstacles and walls listed
 * at that moment, plus the crown and the GameController ricochet event, get handlers. OnDestroy
 * removes the same handlers, skipping missing singletons and destroyed entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one exists, the last Awake wins.
    /// </summary>
    public static AudioController instance;

    [SerializeField]
    private AudioEffect _effectPrefab;

    [SerializeField]
    private AudioClip[] _digObstacleClips;
    [SerializeField]
    private AudioClip[] _digRicochetShotClips;
    [SerializeField]
    private AudioClip[] _digWallClips;
    [SerializeField]
    private AudioClip[] _crownClips;
    [SerializeField]
    private AudioClip[] _actorDeathClips;
    [SerializeField]
    private AudioClip[] _actorJumpClips;
    [SerializeField]
    private AudioClip[] _emptyChamberShotClips;
    [SerializeField]
    private AudioClip[] _shotClips;
    [SerializeField]
    private AudioClip[] _actorDamageClips;
    [SerializeField]
    private AudioClip[] _getGunClips;
    [SerializeField]
    private AudioClip[] _getBootsClips;
    [SerializeField]
    private AudioClip[] _getAmmoClips;
    [SerializeField]
    private AudioClip[] _loseCrownClips;

    /// <summary>
    /// The int overload of Random.Range excludes its maximum, so the index runs 0 to Length-1. An
    /// empty array makes array[0] throw IndexOutOfRangeException.
    /// </summary>
    public AudioClip RandomFromArray(AudioClip[] array)
    {
        return array[Random.Range(0, array.Length)];
    }
    /// <summary>
    /// Each call creates a separate AudioEffect that removes itself once its clip ends, so sounds
    /// can overlap freely.
    /// </summary>
    public void InstantiateSound(AudioClip clip, Vector3 pos)
    {
        var go = Instantiate(_effectPrefab);
        go.SetClip(clip, pos);
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine(AddListenersRoutine());
    }

    private IEnumerator AddListenersRoutine()
    {
        yield return null;
        GameController.instance.onRicochet += OnShotRicochet;

        // Actors added to the list after this frame get no sound handlers.
        foreach (var actor in GameController.instance.actors)
        {
            actor.onDie += OnActorDie;
            actor.onJump += OnActorJump;
            actor.onShoot += OnActorShoot;
            actor.onShootBlank += OnActorShootBlank;
            actor.onAim += OnActorAim;
            actor.onGetAmmo += OnActorGetAmmo;
            actor.onGetBoots += OnActorGetBoots;
            actor.onGetGun += OnActorGetGun;
            actor.onLoseCrown += OnActorLoseCrown;
        }

        foreach (var obstacle in MapController.instance.obstacles)
        {
            obstacle.onDigged += OnObstacleDigged;
        }

        foreach (var wall in MapController.instance.walls)
        {
            wall.onDigged += OnWallDigged;
            wall.onShot += OnWallShot;
        }

        Crown.instance.onSnatched += OnCrownSnatched;
    }

    private void OnActorLoseCrown(PlayerIndex carrier, PlayerIndex attacker, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_loseCrownClips), pos);
    }

    private void OnActorGetGun(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_getGunClips), pos);
    }

    private void OnActorGetBoots(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_getBootsClips), pos);
    }

    private void OnActorGetAmmo(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_getAmmoClips), pos);
    }

    private void OnShotRicochet(PlayerIndex old_owner, PlayerIndex new_owner, Vector3 pos)
    {
        // Plays at the crown's current position rather than at the pos argument.
        InstantiateSound(RandomFromArray(_digRicochetShotClips), Crown.instance.transform.position);
    }

    private void OnCrownSnatched(PlayerIndex pi)
    {
        InstantiateSound(RandomFromArray(_crownClips), Crown.instance.transform.position);
    }

    private void OnWallShot(PlayerIndex pi, Vector3 pos)
    {
        Debug.Log("parede atirada");
        InstantiateSound(RandomFromArray(_digRicochetShotClips), pos);
    }

    private void OnWallDigged(PlayerIndex pi, Vector3 pos)
    {
        Debug.Log("parede cavada");
        InstantiateSound(RandomFromArray(_digWallClips), pos);
    }

    private void OnObstacleDigged(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_digObstacleClips), pos);
    }

    private void OnActorAim(PlayerIndex pi, Vector3 pos)
    {
        // Aiming reuses the empty-chamber clips, the same set as a blank shot.
        InstantiateSound(RandomFromArray(_emptyChamberShotClips), pos);
    }

    private void OnActorShootBlank(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_emptyChamberShotClips), pos);
    }

    private void OnActorShoot(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_shotClips), pos);
    }

    private void OnActorJump(PlayerIndex pi, Vector3 pos)
    {
        InstantiateSound(RandomFromArray(_actorJumpClips), pos);
    }

    private void OnActorDie(PlayerIndex who_died, PlayerIndex who_killed, AttackType type, Vector3 pos)
    {
        // A death plays two clips at once, one from the death set and one from the damage set.
        InstantiateSound(RandomFromArray(_actorDeathClips), pos);
        InstantiateSound(RandomFromArray(_actorDamageClips), pos);
    }

    private void OnDestroy()
    {
        // Unity's overloaded == reports destroyed objects as null, so these checks hold whatever
        // order objects are torn down in.
        if (GameController.instance != null)
        {
            GameController.instance.onRicochet -= OnShotRicochet;
            foreach (var go in GameController.instance.actors)
            {
                if (go == null)
                {
                    continue;
                }

                go.onDie -= OnActorDie;
                go.onJump -= OnActorJump;
                go.onShoot -= OnActorShoot;
                go.onShootBlank -= OnActorShootBlank;
                go.onAim -= OnActorAim;
                go.onGetAmmo -= OnActorGetAmmo;
                go.onGetBoots -= OnActorGetBoots;
                go.onGetGun -= OnActorGetGun;
                go.onLoseCrown -= OnActorLoseCrown;
            }
        }
        if (MapController.instance != null)
        {
            foreach (var go in MapController.instance.obstacles)
            {
                if (go == null)
                {
                    continue;
                }

                go.onDigged -= OnObstacleDigged;
            }
            foreach (var go in MapController.instance.walls)
            {
                if (go == null)
                {
                    continue;
                }

                go.onDigged -= OnWallDigged;
                go.onShot -= OnWallShot;
            }
        }
        if (Crown.instance != null)
        {
            Crown.instance.onSnatched -= OnCrownSnatched;
        }
    }
}
