/// <summary>
/// Unity saves enum fields as integers, so add new kinds only at the end.
/// </summary>
public enum AchievementType
{
    UnlockPet,          // Unlock a specific pet
    UnlockWeapon,       // Unlock a specific weapon
    KillEnemies,        // Kill a number of enemies
    SurviveSeconds,     // Survive for X seconds
    CollectGold         // Collect a certain amount of gold
}
