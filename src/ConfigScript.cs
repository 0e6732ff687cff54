/// <summary>
/// Tuning values shared by the game's scripts.
/// </summary>
public static class ConfigScript
{
    public static float BaseChangingPathDistance = 5f;
    public static int MaximumLineAngle = 80;
    public static int ComboPiece = 10;
    public static float BonusSpeedModifier = 0.7f;
    public static float MenuSpeed = 3f;
    public static float BaseSpeed = 5f;
    public static float SpeedAcceleration = 0.05f;
    public static float BerzerkDuration = 5f;
    public static int SkinBasePrice = 100;
    public static int SkinPriceGrowth = 50;
}
