using UnityEngine;

public class Shot : BaseSprite, IDiggable
{
    [SerializeField] float _speed = 18;

    public Vector3 direction;

    public PlayerIndex index;

    private void Awake()
    {
        // A shot stays still until whoever spawns it sets direction.
        direction = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += (direction) * _speed * Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var shootable = collision.gameObject.GetComponent<IShootable>();
        if (shootable != null)
        {
            shootable.OnShot(this, index);
        }
    }

    /// <summary>
    /// Digging another player's shot reflects it and makes the digger its owner. Digging your own
    /// shot does nothing.
    /// </summary>
    public void OnDigged(PlayerIndex pi)
    {
        if (pi == index)
        {
            return;
        }
        direction = -direction;
        // This is reported before index changes, so it receives the previous owner and the digger.
        GameController.instance.OnRicochet(index, pi, transform.position);
        index = pi;
    }
}
