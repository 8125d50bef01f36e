/*
 * Base for grid sprites: it lazily caches the SpriteRenderer and Collider2D and sets the draw
 * order from y, so objects lower on screen draw in front.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class BaseSprite : MonoBehaviour
{
    [SerializeField]
    private int _priority;

    private SpriteRenderer _sprite;
    public SpriteRenderer sprite
    {
        get
        {
            if (_sprite == null)
            {
                _sprite = GetComponent<SpriteRenderer>();
            }

            return _sprite;
        }
    }

    private Collider2D _collider;
    public Collider2D collider2D
    {
        get
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider2D>();
            }

            return _collider;
        }
    }

    protected virtual void Start()
    {
        StartCoroutine(AdjustRoutine());
    }

    private IEnumerator AdjustRoutine()
    {
        // Waits two frames before the first sort, so positions set on spawn are in place.
        yield return null;
        yield return null;
        AdjustSortingLayer();
    }

    protected void AdjustSortingLayer()
    {
        // With priority 0, y = 3 gives 70 and y = 2 gives 80. The int cast truncates, so y 2.9
        // counts as 2.
        sprite.sortingOrder = 100 - ((int)transform.position.y * 10) + _priority;
    }
}
