/// <summary>
/// Defines the Test7 beast, named "Frost", with generic power text, avatar key "Test7", locked by
/// default, priced at 999999.
/// </summary>
public class BeastDataTest7 : BeastData {
	public BeastDataTest7() { }

    protected override void InitProperties() {
        beastName = "Frost";
		description = "Beast Power";
		avatarLink = "Test7";
		isUnlockedByDefault = false;
        price = 999999;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.Test7; }
	}
}
