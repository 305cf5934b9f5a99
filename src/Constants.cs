// Game tables. The per-level tables are indexed by UserPrefs.CurrentLevel (0..9) and all have
// one entry per level.
public static class Constants {

	public static string[] Main_Lion_Names = { "BlackDragon" };
	public static string[] Lion_Names = { "Ember", "Ash", "Cinder", "Storm", "Frost", "Blaze", "Onyx", "Scarlet", "Talon", "Vesper" };

	// Partners beside the leader, so pride records "1".."3".
	public const int MaxPartnerCount = 2;

	// Seconds between health regeneration ticks, times 100 (50 = one 0.01 step every 0.5 s).
	public static float[] IncresePlayerHealthBy = { 50, 45, 40, 35, 30, 28, 25, 22, 20, 15 };
	// Seconds between 0.01 drops of thirst and of hunger.
	public static float[] ThirstDescreaseLevel = { 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f, 0.45f, 0.4f, 0.35f };
	public static float[] HungerDescreaseLevel = { 1.0f, 0.9f, 0.8f, 0.75f, 0.7f, 0.65f, 0.6f, 0.55f, 0.5f, 0.45f };
	// Seconds between 0.1 drops of stamina while sprinting (0.2 rises while not).
	public static float[] StaminaDescreaseLevel = { 0.1f, 0.1f, 0.11f, 0.11f, 0.12f, 0.12f, 0.13f, 0.13f, 0.14f, 0.15f };
	// Total XP (UserPrefs.CurrentLevelXP) that ends each level.
	public static int[] LevelEndXp = { 100, 250, 450, 700, 1000, 1400, 1900, 2500, 3200, 4000 };

	// Maximum stamina, hunger and thirst at vitality 4.
	public const int PlayerStart_Vitality = 12;
	// Damage of one bite at dexterity 4.
	public const int PlayerMakeDamage = 10;
	// Descent speed base at agility 4.
	public const int PlayerRunSpeed = 8;

	public const int XpSleep = 30;
	public const int XpMarkArea = 50;
}
