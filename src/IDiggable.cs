public interface IDiggable
{
    void OnDigged(PlayerIndex pi);
}
