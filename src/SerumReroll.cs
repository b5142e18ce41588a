/// <summary>
/// Swaps the mutations offered on the wave-over screen for new ones.
/// </summary>
public class SerumReroll : Serum
{
    public SerumReroll() : base(SerumId.Reroll, "Reroll Serum", "Swaps the offered Mutations for new ones.", 150)
    {
    }

    protected override void ApplyEffect()
    {
        WaveOverUIManager.instance.RerollMutations();
    }
}
