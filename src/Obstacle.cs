/*
 * A destructible map block: digging lowers its health and swaps its sprite, and at zero health it
 * stops colliding, marks its map cell as floor and may drop an item for the digger. A shot is
 * destroyed on contact and only raises onShot.
 */
using UnityEngine;

public class Obstacle : BaseSprite, IDiggable, IShootable
{
    private int _currentHealth;

    public int maxHealth = 2;

    [SerializeField] private Sprite[] _sprites;
    [SerializeField] private GameObject _bootPrefab;
    [SerializeField] private GameObject _gunPrefab;
    [SerializeField] private GameObject _bulletPrefab;

    public System.Action<PlayerIndex, Vector3> onDigged;
    public System.Action<PlayerIndex, Vector3> onShot;

    public void OnDigged(PlayerIndex pi)
    {
        // Listeners hear about each dig before health changes, including the final one.
        if (onDigged != null)
            onDigged(pi, transform.position);

        _currentHealth--;
        // The sprite index is the damage taken, so _sprites needs maxHealth+1 entries; with
        // maxHealth 2 the first dig shows sprite 1 and the second sprite 2.
        sprite.sprite = _sprites[maxHealth - _currentHealth];

        if (_currentHealth <= 0)
        {
            collider2D.enabled = false;
            // Obstacles sit at integer positions, so the casts give the grid cell.
            MapController.instance.map[(int)transform.position.x, (int)transform.position.y] = MapType.Floor;

            // Drops depend on what the digger already has: boots at 50 percent first, then a gun
            // at 50 percent, then a bullet at 10 percent.
            var actor = GameController.instance.actors[((byte)pi)-1];

            if (!actor.hasBoots)
            {
                if (Random.value < .5f)
                {
                    GameObject boot = Instantiate(_bootPrefab);
                    boot.transform.position = transform.position;
                }
            }
            else if (!actor.hasGun)
            {
                if (Random.value < .5f)
                {
                    GameObject gun = Instantiate(_gunPrefab);
                    gun.transform.position = transform.position;
                }
            }
            else
            {
                if (Random.value < .1f)
                {
                    GameObject bullet = Instantiate(_bulletPrefab);
                    bullet.transform.position = transform.position;
                }
            }
        }
    }

    public void OnShot(Shot s, PlayerIndex pi)
    {
        // A shot leaves health unchanged.
        Destroy(s.gameObject);

        if (onShot != null)
            onShot(pi, this.transform.position);
    }

    private void Awake()
    {
        _currentHealth = maxHealth;
        sprite.flipX = Random.value > .5f;
    }

}
