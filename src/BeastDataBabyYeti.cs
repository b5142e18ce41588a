/// <summary>
/// Defines the Baby Yeti beast: its name, power text and avatar key "Yeti", locked by default, with
/// a price of 2000.
/// </summary>
public class BeastDataBabyYeti : BeastData {
	public BeastDataBabyYeti() { }

    protected override void InitProperties() {
		beastName = "Baby Yeti";
		description = "Power: Cold Snap";
		avatarLink = "Yeti";
		isUnlockedByDefault = false;
        price = 2000;
    }
            
    public override BeastManager.BeastType beastType {
		get { return BeastManager.BeastType.BabyYeti; }
	}
}
