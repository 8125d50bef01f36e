/*
 * Bobs a pickup up and down around its starting spot. When a living Actor touches it, the pickup
 * grants boots, a gun or ammo according to its type, then destroys itself. The None type grants
 * nothing, but the pickup is still consumed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUp : BaseSprite
{
    public enum Type { None, Boots, Gun, Ammo }
    public Type type;

    [SerializeField] float _speed = 3f;
    [SerializeField] float _amplitude = .1f;

    Vector3 _myPos;

    protected override void Start()
    {
        base.Start();
        StartCoroutine(HoverRoutine());
    }

    IEnumerator HoverRoutine()
    {
        // The bob is centered on the position held when Start runs; each frame then overwrites the
        // position from this base.
        _myPos = transform.position;
        var angle = 0f;
        while (true)
        {
            yield return null;
            angle += _speed * Time.deltaTime;
            // Wrapping keeps angle in [0, 2π). At speed 3, one cycle takes about 2.1 seconds, and
            // height swings by ±0.1.
            if (angle >= 2 * Mathf.PI)
            {
                angle -= 2 * Mathf.PI;
            }
            transform.position = _myPos + new Vector3(0, Mathf.Sin(angle) * _amplitude, 0);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var actor = collision.gameObject.GetComponent<Actor>();
        if (actor == null || actor.isDead)
        {
            return;
        }

        switch (type)
        {
            case Type.Boots:
                actor.hasBoots = true;
                break;

            case Type.Gun:
                actor.hasGun = true;
                break;

            case Type.Ammo:
                actor.IncreaseAmmo();
                break;
        }

        Destroy(gameObject);
    }
}
