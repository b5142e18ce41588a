/// <summary>
/// Defines the Bionic Bunny beast: its name, power text and avatar key "BionicBunny", locked by
/// default, with a price of 1000.
/// </summary>
public class BeastDataBionicBunny : BeastData {
	public BeastDataBionicBunny() { }

    protected override void InitProperties() {
        beastName = "Bionic Bunny";
		description = "Power: Piston Punch";
		avatarLink = "BionicBunny";
		isUnlockedByDefault = false;
        price = 1000;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.BionicBunny; }
	}
}
