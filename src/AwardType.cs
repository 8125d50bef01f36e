/// <summary>
/// The results awards, in the order the results panels list them; an underscore shows as a space.
/// </summary>
public enum AwardType
{
    Tennis_Master,
    Bloodthirsty,
    Dethroner,
    Graverobber,
    Blindfold,
    Easy_Prey,
    Slow_Walker,
    Peasant,
}
