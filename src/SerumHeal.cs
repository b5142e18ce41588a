/// <summary>
/// Gives the beast back some health; of no use at full health.
/// </summary>
public class SerumHeal : Serum
{
    private const int Heal_Amount = 2;

    public SerumHeal() : base(SerumId.Heal, "Health Serum", "Restores " + Heal_Amount + " Health.", 250)
    {
    }

    protected override void ApplyEffect()
    {
        GameManager.instance.activeBeastClass.health += Heal_Amount;
    }

    protected override bool CanApplyEffect()
    {
        Beast beast = GameManager.instance.activeBeastClass;
        return beast.health < beast.maxHealth;
    }
}
