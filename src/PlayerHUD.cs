/*
 * Shows one player's portrait and item icons, driven by that player's Actor events. It stays
 * hidden until a frame after Start, then binds to the actor matching its index, swapping Player2
 * and Player4 in two-player games so panel and spawn corner agree. A panel with no matching player
 * is destroyed. OnDestroy removes each handler it added.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class PlayerHUD : MonoBehaviour
{
    private Animator _animator;
    private Image _image;
    public PlayerIndex index;
    private Actor _actor;

    [SerializeField] private GameObject _gunGo;
    [SerializeField] private GameObject _bootsGo;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _image = GetComponent<Image>();
        // Portrait and item icons start hidden; the portrait appears once binding runs, the icons
        // when the items are picked up.
        _image.enabled = false;

        _gunGo.SetActive(false);
        _bootsGo.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine(LateStartRoutine());
    }

    private IEnumerator LateStartRoutine()
    {
        // Need to wait a frame, because GameController instantiates
        // actors in its own Start(), but this might get called first otherwise
        // and not work at all
        yield return null;

        // This is in case it's only two players, in that case they
        // are player1 and player 3
        if (index == PlayerIndex.Player2 && GameController.instance.actors.Count == 2)
            index = PlayerIndex.Player4;
        else if (index == PlayerIndex.Player4 && GameController.instance.actors.Count == 2)
            index = PlayerIndex.Player2;

        // GetPlayer returns null for an index beyond the spawned actors, which is how an unused
        // panel is detected.
        _actor = GameController.instance.GetPlayer(index);

        if(_actor != null)
        {
            _actor.onJump += OnPlayerJump;
            _actor.onDie += OnPlayerDie;
            _actor.onShoot += OnPlayerShoot;
            _actor.onDig += OnPlayerDig;
            _actor.onWin += OnPlayerWin;
            _actor.onGetBoots += OnPlayerGetBoots;
            _actor.onGetGun += OnPlayerGetGun;
        }
        else
        {
            yield return null;
            Destroy(gameObject);
        }

        _image.enabled = true;
    }

    private void OnPlayerWin(PlayerIndex pi, Vector3 pos)
    {
        // Victory and death set bools so the animator stays in that state, while dig, shoot and
        // jump fire one-shot triggers.
        _animator.SetBool("victory", true);
    }

    private void OnPlayerGetBoots(PlayerIndex pi, Vector3 pos)
    {
        _bootsGo.SetActive(true);
    }

    private void OnPlayerGetGun(PlayerIndex pi, Vector3 pos)
    {
        _gunGo.SetActive(true);
    }

    private void OnPlayerDig(PlayerIndex pi, Vector3 pos)
    {
        _animator.SetTrigger("dig");
    }

    private void OnPlayerShoot(PlayerIndex pi, Vector3 pos)
    {
        _animator.SetTrigger("shoot");
    }

    private void OnPlayerDie(PlayerIndex who_died, PlayerIndex who_killed, AttackType type, Vector3 pos)
    {
        _animator.SetBool("die", true);
    }

    private void OnPlayerJump(PlayerIndex pi, Vector3 pos)
    {
        _animator.SetTrigger("jump");
    }

    private void OnDestroy()
    {
        // _actor is null when no actor was found, so there is nothing to unhook.
        if(_actor != null)
        {
            _actor.onJump -= OnPlayerJump;
            _actor.onDie -= OnPlayerDie;
            _actor.onShoot -= OnPlayerShoot;
            _actor.onDig -= OnPlayerDig;
            _actor.onWin -= OnPlayerWin;
            _actor.onGetBoots -= OnPlayerGetBoots;
            _actor.onGetGun -= OnPlayerGetGun;
        }
    }
}
