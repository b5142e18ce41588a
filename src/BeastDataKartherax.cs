/// <summary>
/// Defines the Kartherax beast: its name, power text and avatar key "Kartherax", locked by default,
/// with a price of 4000.
/// </summary>
public class BeastDataKartherax : BeastData {
	public BeastDataKartherax() { }

    protected override void InitProperties() {
        beastName = "Kartherax";
		description = "Power: Kraken Vortex";
		avatarLink = "Kartherax";
		isUnlockedByDefault = false;
        price = 4000;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.Kartherax; }
	}
}
