/// <summary>
/// Holds the game's eight achievement identifiers as public string constants, so other code can
/// name each achievement by field. Because they are const values, they are compiled into every
/// caller, so changing one means rebuilding the code that uses it.
/// </summary>
public static class GPGSIds
{
    public const string achievement_overdriving = "YOUR_ACHIEVEMENT_ID_OVERDRIVING";

    public const string achievement_rocket_rain = "YOUR_ACHIEVEMENT_ID_ROCKET_RAIN";

    public const string achievement_spherecide = "YOUR_ACHIEVEMENT_ID_SPHERECIDE";

    public const string achievement_cubecide = "YOUR_ACHIEVEMENT_ID_CUBECIDE";

    public const string achievement_light_prism = "YOUR_ACHIEVEMENT_ID_LIGHT_PRISM";

    public const string achievement_tetraederecide = "YOUR_ACHIEVEMENT_ID_TETRAEDERECIDE";

    public const string achievement_andromeda_star = "YOUR_ACHIEVEMENT_ID_ANDROMEDA_STAR";

    public const string achievement_world_record = "YOUR_ACHIEVEMENT_ID_WORLD_RECORD";
}
