/// <summary>
/// Character stats that items, skills and talents change.
/// </summary>
public class InvStat
{
    public enum Identifier
    {
        Health,
        Mana,
        Breath,
        SwordDamage,
        MagicDamage,
        BowForce,
        BowDamage,
        GunDamage,
        LootDistance,
        Speed,
        FlySpeed,
        DigSpeed
    }
}
