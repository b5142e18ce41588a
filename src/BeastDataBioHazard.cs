/// <summary>
/// Defines the Bio Hazard beast: its name, power text and avatar key "Hazard", unlocked by default,
/// with a price of 0.
/// </summary>
public class BeastDataBioHazard : BeastData {
	public BeastDataBioHazard() { }

    protected override void InitProperties() {
        beastName = "Bio Hazard";
		description = "Power: Shockwave";
		avatarLink = "Hazard";
		isUnlockedByDefault = true;
        price = 0;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.BioHazard; }
	}
}
