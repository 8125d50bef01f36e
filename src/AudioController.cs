using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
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

    public AudioClip RandomFromArray(AudioClip[] array)
    {
        // Throws on an empty array, so every clip list must hold at least one clip.
        return array[Random.Range(0, array.Length)];
    }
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
        // Waits one frame so the other singletons have run Awake and Start and filled their lists
        // first.
        yield return null;
        GameController.instance.onRicochet += OnShotRicochet;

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

    private void OnActorLoseCrown(PlayerIndex arg1, PlayerIndex arg2, Vector3 arg3)
    {
        InstantiateSound(RandomFromArray(_loseCrownClips), arg3);
    }

    private void OnActorGetGun(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_getGunClips), arg2);
    }

    private void OnActorGetBoots(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_getBootsClips), arg2);
    }

    private void OnActorGetAmmo(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_getAmmoClips), arg2);
    }

    private void OnShotRicochet(PlayerIndex arg1, PlayerIndex arg2, Vector3 arg3)
    {
        InstantiateSound(RandomFromArray(_digRicochetShotClips), Crown.instance.transform.position);
    }

    private void OnCrownSnatched(PlayerIndex obj)
    {
        InstantiateSound(RandomFromArray(_crownClips), Crown.instance.transform.position);
    }

    private void OnWallShot(PlayerIndex arg1, Vector3 arg2)
    {
        Debug.Log("parede atirada");
        InstantiateSound(RandomFromArray(_digRicochetShotClips), arg2);
    }

    private void OnWallDigged(PlayerIndex arg1, Vector3 arg2)
    {
        Debug.Log("parede cavada");
        InstantiateSound(RandomFromArray(_digWallClips), arg2);
    }

    private void OnObstacleDigged(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_digObstacleClips), arg2);
    }

    private void OnActorAim(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_emptyChamberShotClips), arg2);
    }

    private void OnActorShootBlank(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_emptyChamberShotClips), arg2);
    }

    private void OnActorShoot(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_shotClips), arg2);
    }

    private void OnActorJump(PlayerIndex arg1, Vector3 arg2)
    {
        InstantiateSound(RandomFromArray(_actorJumpClips), arg2);
    }

    private void OnActorDie(PlayerIndex arg1, PlayerIndex arg2, AttackType arg3, Vector3 arg4)
    {
        InstantiateSound(RandomFromArray(_actorDeathClips), arg4);
        InstantiateSound(RandomFromArray(_actorDamageClips), arg4);
    }

    /// <summary>
    /// Each singleton may already be destroyed at teardown, so each one is null-checked before
    /// handlers are removed.
    /// </summary>
    private void OnDestroy()
    {
        if (GameController.instance != null)
        {
            GameController.instance.onRicochet -= OnShotRicochet;
            foreach (var go in GameController.instance.actors)
            {
                // The list can keep entries for objects that have been destroyed; Unity's null
                // check skips them.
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
