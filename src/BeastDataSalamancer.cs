/// <summary>
/// Defines the Salamancer beast: its name, power text and avatar key "Salamancer", locked by
/// default, with a price of 500.
/// </summary>
public class BeastDataSalamancer : BeastData {
	public BeastDataSalamancer() { }

    protected override void InitProperties() {
        beastName = "Salamancer";
		description = "Power: Lava Flow";
		avatarLink = "Salamancer";
		isUnlockedByDefault = false;
        price = 500;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.Salamancer; }
	}
}
