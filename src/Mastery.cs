/// <summary>
/// Kinds of mastery, whose order indexes MasteryStatic's info table.
/// </summary>
public enum Mastery
{
    Melee, Shooting, Archery, Crafting
}
