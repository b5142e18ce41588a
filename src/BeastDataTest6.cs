/// <summary>
/// Defines the Test6 beast, named "Mantis", with generic power text, avatar key "Test6", locked by
/// default, priced at 999999.
/// </summary>
public class BeastDataTest6 : BeastData {
	public BeastDataTest6() { }

    protected override void InitProperties() {
        beastName = "Mantis";
		description = "Beast Power";
		avatarLink = "Test6";
		isUnlockedByDefault = false;
        price = 999999;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.Test6; }
	}
}
