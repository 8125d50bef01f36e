public interface IShootable
{
    void OnShot(Shot s, PlayerIndex pi);
}
