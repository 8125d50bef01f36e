public enum MapType
{
    Floor,
    Wall,
    Obstacle,
    Crown,
}
