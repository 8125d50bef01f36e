public enum AttackType
{
    Dig,
    Shot,
}
