/*
 * A short-lived hit zone spawned by an actor's dig. It destroys itself after _time seconds and
 * calls OnDigged with the digger's index on each IDiggable it overlaps, leaving each receiver to
 * ignore its own digger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DigDamage : BaseSprite
{
    public PlayerIndex index;

    [SerializeField]
    private float _time;

    private void Awake()
    {
        StartCoroutine(DieRoutine());
    }

    private IEnumerator DieRoutine()
    {
        yield return new WaitForSeconds(_time);
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var diggable = collision.gameObject.GetComponent<IDiggable>();
        if (diggable != null)
        {
            diggable.OnDigged(index);
        }
    }
}
