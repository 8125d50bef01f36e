/*
 * A grid-based player character reads an IInput component in LateUpdate and starts at most one
 * kind of timed action per idle frame: a one-tile walk, a two-tile jump with boots, a dig into the
 * tile ahead, or an aim-then-release shot with a gun. Each action runs a coroutine that holds a
 * busy flag (_isMoving, _isDigging, _isJumping, _isShooting), and LateUpdate reads no input while
 * any flag is set, after death, or after victory. Tile rules come from MapController.instance.map
 * and player occupancy from GameController.instance.HasPlayerAtPosition. Hits arrive through
 * OnDigged and OnShot, where a held crown absorbs one hit before Die runs. Events go out through
 * public Action delegates so other components can react.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Actor : BaseSprite, IDiggable, IShootable
{
    [SerializeField]
    private float _moveTime = 0.4f;
    [SerializeField]
    private float _jumpTime = 0.8f;
    [SerializeField]
    private float _digTime = 0.2f;
    [SerializeField]
    private float _jumpCooldown = 0.8f;
    [SerializeField]
    private float _shotCooldown = 0.5f;
    /// <summary>
    /// Lifetime shot allowance. It is compared against _shotsFired and never decremented, so
    /// IncreaseAmmo simply raises the ceiling by one.
    /// </summary>
    [SerializeField]
    private int _numberOfShots = 2;

    public PlayerIndex index;
    /// <summary>
    /// Unit step taken from the last nonzero input. The jump, the dig tile and the shot direction
    /// are all measured from it; Start sets it to (0,-1,0).
    /// </summary>
    public Vector3Int facingDirection;

    public System.Action<PlayerIndex, Vector3> onJump;
    public System.Action<PlayerIndex, PlayerIndex, AttackType, Vector3> onDie;
    public System.Action<PlayerIndex, Vector3> onAim;
    public System.Action<PlayerIndex, Vector3> onShoot;
    public System.Action<PlayerIndex, Vector3> onShootBlank;
    public System.Action<PlayerIndex, Vector3> onGetBoots;
    public System.Action<PlayerIndex, Vector3> onGetGun;
    public System.Action<PlayerIndex, Vector3> onGetAmmo;
    public System.Action<PlayerIndex, Vector3> onDig;
    public System.Action<PlayerIndex, PlayerIndex, Vector3> onLoseCrown;
    public System.Action<PlayerIndex, Vector3> onWin;
    public System.Action<PlayerIndex, Vector3> onWalk;

    private IInput _input;
    private Animator _animator;

    /// <summary>
    /// Rounds the world position to the nearest tile with z = 0, e.g. (2.6, -0.4) becomes (3, 0,
    /// 0).
    /// </summary>
    public Vector3Int v3intPosition
    {
        get { return new Vector3Int(Mathf.RoundToInt(transform.position.x), Mathf.RoundToInt(transform.position.y), 0); }
    }

    public bool isDead;
    /// <summary>
    /// Backing field for _isMoving; write through the property so the animator's "isMoving" bool
    /// stays in step.
    /// </summary>
    private bool __isMoving;
    private bool _isDigging;
    private bool _isJumping;
    private bool _isAiming;
    private bool _isShooting;
    private bool _hasBoots;
    private bool _hasGun;

    private bool _hasCrown;

    [SerializeField]
    private DigDamage _digDamagePrefab;
    [SerializeField]
    private Shot _shotPrefab;

    private bool _isVictorious;

    /// <summary>
    /// The setter touches _animator, which Awake assigns before any move can start.
    /// </summary>
    private bool _isMoving
    {
        get { return __isMoving; }
        set
        {
            __isMoving = value;
            _animator.SetBool("isMoving", value);
        }
    }

    private GameObject _crownGo;

    [SerializeField]
    AnimationCurve _moveCurve;

    [SerializeField]
    AnimationCurve _jumpCurve;
    private int _shotsFired;

    private enum MovementType
    {
        Walk,
        Jump,
    }

    public void IncreaseAmmo()
    {
        _numberOfShots++;
        onGetAmmo?.Invoke(index, transform.position);
    }

    public bool hasBoots
    {
        get { return _hasBoots; }
        set
        {
            // The event fires only on a false-to-true change, so setting true twice raises it
            // once.
            if (value && !_hasBoots)
            {
                onGetBoots?.Invoke(index, transform.position);
            }

            _hasBoots = value;
        }
    }

    public bool hasGun
    {
        get { return _hasGun; }
        set
        {
            if (value && !_hasGun)
            {
                onGetGun?.Invoke(index, transform.position);
            }

            _hasGun = value;
        }
    }

    public bool hasShots
    {
        // With 2 shots allowed and 1 fired this is true; after the second shot it is false until
        // IncreaseAmmo runs.
        get { return _numberOfShots > _shotsFired; }
    }
    public bool hasCrown
    {
        get { return _hasCrown; }
        // Only toggles the crown marker; callers raise onLoseCrown themselves.
        set
        {
            _hasCrown = value;
            _crownGo.SetActive(value);
        }
    }

    internal void SetVictory()
    {
        _isVictorious = true;
        _animator.SetBool("victory", true);
        onWin?.Invoke(index, transform.position);
    }

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        // The crown marker is expected to be the first child, and it is hidden until a pickup.
        _crownGo = transform.GetChild(0).gameObject;
        _crownGo.SetActive(false);
    }
    protected override void Start()
    {
        base.Start();
        _input = GetComponent<IInput>();
        // Passes this actor's index to its input source, then faces down and tells the animator.
        _input.SetPlayerIndex(index);

        facingDirection = new Vector3Int(0, -1, 0);
        _animator.SetFloat("y", facingDirection.y);
    }

    /// <summary>
    /// Gate order: victory, death, mid-move, mid-dig, jump cooldown, shot cooldown. The flags are
    /// read only here, so all four checks below still run in the same frame even after one of them
    /// starts an action.
    /// </summary>
    private void LateUpdate()
    {
        if (_isVictorious)
        {
            return;
        }

        if (isDead)
        {
            return;
        }

        if (_isMoving)
        {
            return;
        }

        if (_isDigging)
        {
            return;
        }

        if (_isJumping)
        {
            return;
        }

        if (_isShooting)
        {
            return;
        }

        CheckMovement();
        CheckDig();
        CheckJump();
        CheckShot();
    }

    /// <summary>
    /// Shooting has two phases. Holding shoot enters aiming, and releasing fires. While aiming,
    /// CheckMovement only turns the actor, and digging and jumping are refused.
    /// </summary>
    private void CheckShot()
    {
        if (!_hasGun)
        {
            return;
        }

        // With _numberOfShots 2 and _shotsFired 2, pressing shoot returns here, so aiming never
        // starts and onAim never fires.
        if (_input.shoot && _shotsFired >= _numberOfShots)
        {
            return;
        }

        if (_input.shoot && !_isAiming)
        {
            _isAiming = true;
            onAim?.Invoke(index, transform.position);
            _animator.SetBool("isAiming", _isAiming);
        }
        else if (!_input.shoot && _isAiming)
        {
            // On release a shot is counted and a Shot spawns at the actor heading along
            // facingDirection. It is tagged with index so OnShot on the shooter ignores it.
            _isAiming = false;
            _shotsFired++;
            _animator.SetBool("isAiming", _isAiming);

            var go = Instantiate(_shotPrefab);
            go.transform.position = transform.position;
            go.direction = facingDirection;
            go.index = index;

            onShoot?.Invoke(index, transform.position);

            // _isShooting blocks all input for _shotCooldown seconds.
            StartCoroutine(ShotCooldownRoutine());
        }
    }

    private IEnumerator ShotCooldownRoutine()
    {
        _isShooting = true;

        _animator.SetTrigger("shoot");
        _animator.SetBool("isShooting", _isShooting);

        yield return new WaitForSeconds(_shotCooldown);

        _isShooting = false;
        _animator.SetBool("isShooting", _isShooting);
    }

    /// <summary>
    /// Jumps two tiles along facingDirection. Both tiles must be in bounds. The tile jumped over
    /// must be non-Floor or hold another player, and the landing tile must be Floor and free. E.g.
    /// at (3,4) facing (1,0,0), a wall at (4,4) and empty floor at (5,4) lands at (5,4).
    /// </summary>
    private void CheckJump()
    {
        if (!_hasBoots)
        {
            return;
        }

        if (_isAiming)
        {
            return;
        }

        if (_input.jump)
        {
            var v3next = v3intPosition + facingDirection;
            var v3nextnext = v3next + facingDirection;
            if (MapController.instance.IsOutOfBounds(v3next))
            {
                Debug.Log("v3next fora dos limite");
                return;
            }
            if (MapController.instance.IsOutOfBounds(v3nextnext))
            {
                Debug.Log("v3nextnext fora dos limite");
                return;
            }

            var mapnext = MapController.instance.map[v3next.x, v3next.y];
            var mapnextnext = MapController.instance.map[v3nextnext.x, v3nextnext.y];

            if (mapnext.Equals(MapType.Floor) && !GameController.instance.HasPlayerAtPosition(index, v3next))
            {
                Debug.Log("v3next tipo cagado");
                return;
            }
            if (!mapnextnext.Equals(MapType.Floor) || GameController.instance.HasPlayerAtPosition(index, v3nextnext))
            {
                Debug.Log("v3nextnext tipo cagado");
                return;
            }

            onJump?.Invoke(index, transform.position);
            // The move uses _jumpTime and _jumpCurve, while JumpResetRoutine holds _isJumping for
            // _jumpCooldown; the two run side by side.
            StartCoroutine(MoveRoutine(v3nextnext, MovementType.Jump));
            StartCoroutine(JumpResetRoutine());
        }
    }

    private IEnumerator JumpResetRoutine()
    {
        _animator.SetBool("isJumping", true);
        _isJumping = true;
        yield return new WaitForSeconds(_jumpCooldown);
        _isJumping = false;
        _animator.SetBool("isJumping", false);
    }

    private void CheckDig()
    {
        // Digging needs no pickup, only that the actor is not aiming.
        if (_isAiming)
        {
            return;
        }

        if (_input.dig)
        {
            onDig?.Invoke(index, transform.position);
            StartCoroutine(DigRoutine());
        }
    }

    /// <summary>
    /// Spawns a DigDamage on the tile ahead, which calls OnDigged on whatever IDiggable it touches.
    /// _isDigging blocks input for _digTime.
    /// </summary>
    private IEnumerator DigRoutine()
    {
        _animator.SetTrigger("isDigging");
        _isDigging = true;
        var dmg = Instantiate(_digDamagePrefab);
        dmg.transform.position = new Vector3Int(v3intPosition.x + facingDirection.x, v3intPosition.y + facingDirection.y, 0);
        dmg.index = index;
        yield return new WaitForSeconds(_digTime);
        _isDigging = false;
    }

    /// <summary>
    /// Any nonzero input turns the actor even if the step is then refused. The int casts truncate
    /// toward zero: h = -1 gives x = -1, and h = 0.5 gives 0.
    /// </summary>
    private void CheckMovement()
    {
        if (_input.h == 0 && _input.v == 0)
        {
            return;
        }

        facingDirection = new Vector3Int((int)_input.h, (int)_input.v, 0);
        _animator.SetFloat("y", facingDirection.y);
        // The flip changes only on horizontal input, so up or down keeps the last left/right flip.
        if (facingDirection.x != 0)
            sprite.flipX = facingDirection.x < 0;

        if (_isAiming)
        {
            return;
        }

        var v3next = v3intPosition + new Vector3Int((int)_input.h, (int)_input.v, 0);

        if (!CanMove(v3next))
        {
            return;
        }
        onWalk?.Invoke(index, transform.position);
        StartCoroutine(MoveRoutine(v3next));
    }

    /// <summary>
    /// A walk target must be in bounds, be Floor, and not be reported as holding a player.
    /// </summary>
    private bool CanMove(Vector3Int endpos)
    {
        if (MapController.instance.IsOutOfBounds(endpos))
        {
            return false;
        }

        var endtile = MapController.instance.map[endpos.x, endpos.y];

        if (!endtile.Equals(MapType.Floor))
        {
            return false;
        }

        if (GameController.instance.HasPlayerAtPosition(index, endpos))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Lerps from the current position to endpos, shaped by the curve, over _moveTime or _jumpTime.
    /// The last frame's count/time goes past 1, so the position is snapped to endpos afterwards.
    /// </summary>
    private IEnumerator MoveRoutine(Vector3Int endpos, MovementType type = MovementType.Walk)
    {
        // Set before the first yield, so the flag is already true when StartCoroutine returns.
        _isMoving = true;

        Vector3 startpos = transform.position;
        float count = 0;
        float time = (type == MovementType.Walk) ? _moveTime : _jumpTime;
        AnimationCurve curve = (type == MovementType.Jump) ? _jumpCurve : _moveCurve;

        do
        {
            yield return null;
            count += Time.deltaTime;
            transform.position = Vector3.Lerp(startpos, endpos, curve.Evaluate(count / time));
            // Depth order is recomputed every frame so drawing follows the changing y.
            AdjustSortingLayer();
        } while (count <= time);

        transform.position = endpos;
        AdjustSortingLayer();

        _isMoving = false;
    }

    /// <summary>
    /// The digger's own DigDamage is ignored. A crown absorbs the hit: it clears hasCrown and
    /// raises onLoseCrown, which Crown handles by moving elsewhere.
    /// </summary>
    public void OnDigged(PlayerIndex pi)
    {
        if (index == pi)
        {
            return;
        }

        if (_hasCrown)
        {
            hasCrown = false;
            onLoseCrown?.Invoke(index, pi, transform.position);
            return;
        }

        Die(AttackType.Dig, pi);
    }

    /// <summary>
    /// Has no effect once victorious. StopAllCoroutines halts any move where it stands, and
    /// LateUpdate then exits on isDead. The collider is disabled so no further hits or crown
    /// pickups reach this actor.
    /// </summary>
    private void Die(AttackType type, PlayerIndex pi)
    {
        if (_isVictorious)
        {
            return;
        }

        _crownGo.SetActive(false);
        _animator.SetBool("isDead", true);
        StopAllCoroutines();
        sprite.color = Color.black;
        isDead = true;
        collider2D.enabled = false;
        onDie?.Invoke(index, pi, type, transform.position);
        // Started after StopAllCoroutines, so it is not cancelled by it.
        StartCoroutine(DeadLayerRoutine());
    }

    private IEnumerator DeadLayerRoutine()
    {
        yield return new WaitForSeconds(1f);
        // After one second the body sorts behind everything placed by AdjustSortingLayer.
        sprite.sortingOrder = -1;
    }

    public void OnShot(Shot s, PlayerIndex pi)
    {
        if (index == pi)
        {
            return;
        }

        // The shot object is removed on any hit by another player, whether or not the hit kills.
        Destroy(s.gameObject);

        if (_hasCrown)
        {
            // As with a dig hit, the crown soaks up the shot and moves to another tile.
            hasCrown = false;
            onLoseCrown?.Invoke(index, pi, transform.position);
            return;
        }

        Die(AttackType.Shot, pi);
    }
}
