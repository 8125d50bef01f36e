/*
 * The crown bobs in place until a living actor touches it. It then hides, sets that actor's
 * hasCrown, and listens to that actor's onLoseCrown. On a loss it unsubscribes, picks random map
 * positions until it finds a Floor tile other than the carrier's, reappears there and bobs again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crown : BaseSprite
{
    [SerializeField]
    private float _speed = 3f;

    [SerializeField]
    private float _amplitude = 0.1f;

    public static Crown instance;
    private Vector3 _myPos;
    private Actor _actor;

    public System.Action<PlayerIndex> onSnatched;

    private void Awake()
    {
        instance = this;
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(HoverRoutine());
    }

    private IEnumerator HoverRoutine()
    {
        // The anchor is captured at each start, so after a respawn the bob centres on the new
        // tile.
        _myPos = transform.position;
        float angle = 0;

        while (true)
        {
            yield return null;
            angle += _speed * Time.deltaTime;
            // The wrap keeps the angle in [0, 2π) so it never grows without bound.
            if (angle >= Mathf.PI * 2)
            {
                angle -= Mathf.PI * 2;
            }

            transform.position = (_myPos + new Vector3(0, Mathf.Sin(angle) * _amplitude, 0));
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var a = collision.gameObject.GetComponent<Actor>();
        if (a == null || a.isDead)
        {
            return;
        }

        // Stopping coroutines freezes the bob while the crown is carried.
        StopAllCoroutines();
        sprite.enabled = false;
        collider2D.enabled = false;
        onSnatched?.Invoke(a.index);

        a.onLoseCrown += OnPlayerLoseCrown;
        a.hasCrown = true;
        _actor = a;
    }

    private void OnPlayerLoseCrown(PlayerIndex carrier, PlayerIndex attacker, Vector3 pos)
    {
        _actor.onLoseCrown -= OnPlayerLoseCrown;
        bool validPlace = false;
        Vector2Int newPos = new Vector2Int(0, 0);
        // The cast truncates, so a carrier at x 2.9 counts as tile 2.
        Vector2Int actorPos = new Vector2Int((int)_actor.transform.position.x, (int)_actor.transform.position.y);

        do
        {
            newPos = MapController.instance.GetRandomMapPosition();
            // Only the tile type and the carrier's tile are checked; other players' tiles are not
            // excluded.
            validPlace = (MapController.instance.map[newPos.x, newPos.y] == MapType.Floor)
                && (newPos != actorPos);
        } while (!validPlace);

        transform.position = new Vector3(newPos.x, newPos.y, 0f);
        AdjustSortingLayer();
        _actor = null;
        sprite.enabled = true;
        collider2D.enabled = true;
        StartCoroutine(HoverRoutine());
    }
}
