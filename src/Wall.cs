/*
 * Relays digs and shots on a wall as events carrying the acting player's index and the wall's
 * position; a shot is destroyed on contact.
 */
using System;
using UnityEngine;

public class Wall : BaseSprite, IDiggable, IShootable
{

    public Action<PlayerIndex, Vector3> onDigged;
    public Action<PlayerIndex, Vector3> onShot;

    public void OnDigged(PlayerIndex pi)
    {
        Debug.Log("cavou parede");
        onDigged?.Invoke(pi, transform.position);
    }

    public void OnShot(Shot s, PlayerIndex pi)
    {
        Debug.Log("atirou parede");
        // The shot is removed before listeners are notified.
        Destroy(s.gameObject);
        onShot?.Invoke(pi, transform.position);
    }
}
