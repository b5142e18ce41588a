/// <summary>
/// Holds shared game constants: a fixed set of save-data keys, the difficulty levels, the tags that
/// tell colliding objects apart and the directions a beast can face. SaveFileTag wraps each key in
/// an object, so callers pick from named instances rather than typing strings, yet can still pass
/// one wherever a string key is expected.
/// </summary>
public static class Constants
{
	public class SaveFileTag
	{
		public static SaveFileTag BioBits = new SaveFileTag("BioBits");
		public string name { get; private set; }
		
		public static SaveFileTag MusicEnabled = new SaveFileTag("isMusicEnabled");
		public static SaveFileTag SoundEnabled = new SaveFileTag("isSoundEnabled");
		public static SaveFileTag BeastHighScores = new SaveFileTag("beastHighScores");
		public static SaveFileTag MutationLevels = new SaveFileTag("mutationLevels");
		public static SaveFileTag BeastUnlocks = new SaveFileTag("beastUnlocks");
		public static SaveFileTag DifficultyCompletion = new SaveFileTag("difficultyCompletion");
		public static SaveFileTag EnemiesKilled = new SaveFileTag("enemiesKilled");
		public static SaveFileTag BeastWins = new SaveFileTag("beastWins");
		public static SaveFileTag BestCombo = new SaveFileTag("bestCombo");
		public static SaveFileTag SerumInventory = new SaveFileTag("serumInventory");
		public static SaveFileTag GameVersion = new SaveFileTag("gameVersion");
        public static SaveFileTag TutorialStatus = new SaveFileTag("tutorialStatus");
        public static SaveFileTag CompletedRuns = new SaveFileTag("completedRuns");

        public static SaveFileTag AdsWatched = new SaveFileTag("adsWatched");
        public static SaveFileTag AdResetTime = new SaveFileTag("adResetTime");
        public static SaveFileTag DailyRewardTime = new SaveFileTag("dailyReward");
		
		public static SaveFileTag BioBitsMultiplier = new SaveFileTag("biobitsMultiplier");
		
		/// <summary>
		/// Private, so the static fields above are the only tags that can exist.
		/// </summary>
		private SaveFileTag(string name)
		{
			this.name = name;
		}
		
		/// <summary>
		/// Converts a tag to its key string implicitly; a null tag throws NullReferenceException
		/// here.
		/// </summary>
		public static implicit operator string(SaveFileTag varName)
		{
			return varName.name;
		}
	}
	
	public enum Difficulty
	{
		/// <summary>
		/// DifficultyHelper has no case for None, so it gets the same values as Normal.
		/// </summary>
		None = -10,
		Normal = 0,
		Hard = 10,
		Insane = 20,
	}
	
	public enum ObjectTag
	{
		Enemy,
		Beast,
		BeastWeapon,
		EnemyWeapon
	}
	
	public enum BeastDirection
	{
		UpperLeft,
		UpperRight,
		LowerLeft,
		LowerRight,
		Down
	}
}
