/// <summary>
/// Seven enemy kinds, numbered 0 to 6 in declaration order.
/// </summary>
public enum EnemyType
{
    Normal,
    Normal2,
    Chochin,
    Tank,
    Charger,
    BossCharger,
    BossShooter
}
