/// <summary>
/// Holds the string IDs for achievements and leaderboards as compile-time constants, so callers
/// pass a named field instead of a literal. For example, the tutorial's continue button passes
/// achievement_finish_tutorial to the achievements component when the tutorial ends. Achievement
/// and leaderboard IDs share one class in no particular order, so a new entry can go anywhere
/// without affecting the others.
/// </summary>
public static class Achievements {
	/// <summary>
	/// Each value is the literal text a caller hands over. Renaming a field only affects C#
	/// references, while editing the string changes the ID that every caller passes.
	/// </summary>
	public const string achievement_legend_conqueror = "ACHIEVEMENT_ID_LEGEND_CONQUEROR";
	public const string achievement_upgrade_trasher = "ACHIEVEMENT_ID_UPGRADE_TRASHER";
	public const string achievement_russia_conqueror = "ACHIEVEMENT_ID_RUSSIA_CONQUEROR";
	public const string achievement_open_trasher = "ACHIEVEMENT_ID_OPEN_TRASHER";
	public const string achievement_kazakhstan_conqueror = "ACHIEVEMENT_ID_KAZAKHSTAN_CONQUEROR";
	public const string achievement_upgrade_toxic_smoke = "ACHIEVEMENT_ID_UPGRADE_TOXIC_SMOKE";
	public const string achievement_upgrade_rage_of_zombies = "ACHIEVEMENT_ID_UPGRADE_RAGE_OF_ZOMBIES";
	public const string achievement_provident_commander = "ACHIEVEMENT_ID_PROVIDENT_COMMANDER";
	public const string achievement_upgrade_spitter = "ACHIEVEMENT_ID_UPGRADE_SPITTER";
	public const string achievement_australia_conqueror = "ACHIEVEMENT_ID_AUSTRALIA_CONQUEROR";
	public const string achievement_africa_conqueror = "ACHIEVEMENT_ID_AFRICA_CONQUEROR";
	public const string achievement_open_rage_of_zombies = "ACHIEVEMENT_ID_OPEN_RAGE_OF_ZOMBIES";
	public const string achievement_open_spitter = "ACHIEVEMENT_ID_OPEN_SPITTER";
	public const string achievement_open_toxic_smoke = "ACHIEVEMENT_ID_OPEN_TOXIC_SMOKE";
	public const string achievement_newbie_conqueror = "ACHIEVEMENT_ID_NEWBIE_CONQUEROR";
	public const string achievement_open_curse = "ACHIEVEMENT_ID_OPEN_CURSE";
	public const string achievement_open_kamikadze = "ACHIEVEMENT_ID_OPEN_KAMIKADZE";
	public const string achievement_unassailable_fortress = "ACHIEVEMENT_ID_UNASSAILABLE_FORTRESS";
	public const string achievement_genuine_commander = "ACHIEVEMENT_ID_GENUINE_COMMANDER";
	public const string achievement_north_america_conqueror = "ACHIEVEMENT_ID_NORTH_AMERICA_CONQUEROR";
	public const string achievement_europe_conqueror = "ACHIEVEMENT_ID_EUROPE_CONQUEROR";
	public const string achievement_open_skull_of_death = "ACHIEVEMENT_ID_OPEN_SKULL_OF_DEATH";
	public const string achievement_upgrade_acid_explosion = "ACHIEVEMENT_ID_UPGRADE_ACID_EXPLOSION";
	/// <summary>
	/// Passed when the tutorial's continue button is pressed, just before the tutorial is marked
	/// over.
	/// </summary>
	public const string achievement_finish_tutorial = "ACHIEVEMENT_ID_FINISH_TUTORIAL";
	public const string achievement_upgrade_footzombies = "ACHIEVEMENT_ID_UPGRADE_FOOTZOMBIES";
	public const string achievement_china_conqueror = "ACHIEVEMENT_ID_CHINA_CONQUEROR";
	/// <summary>
	/// This is one of three leaderboard IDs mixed in with the achievement IDs; its value carries
	/// the LEADERBOARD_ID prefix instead of ACHIEVEMENT_ID.
	/// </summary>
	public const string leaderboard_liderstable = "LEADERBOARD_ID_LIDERSTABLE";
	public const string achievement_amateur_conqueror = "ACHIEVEMENT_ID_AMATEUR_CONQUEROR";
	public const string achievement_monotonous = "ACHIEVEMENT_ID_MONOTONOUS";
	public const string achievement_profi_conqueror = "ACHIEVEMENT_ID_PROFI_CONQUEROR";
	public const string achievement_upgrade_kamikadze = "ACHIEVEMENT_ID_UPGRADE_KAMIKADZE";
	public const string achievement_no_powerz = "ACHIEVEMENT_ID_NO_POWERZ";
	public const string achievement_upgrade_curse = "ACHIEVEMENT_ID_UPGRADE_CURSE";
	public const string achievement_fast_like_a_bullet = "ACHIEVEMENT_ID_FAST_LIKE_A_BULLET";
	public const string achievement_south_america_conqueror = "ACHIEVEMENT_ID_SOUTH_AMERICA_CONQUEROR";
	public const string achievement_upgrade_hell_dog = "ACHIEVEMENT_ID_UPGRADE_HELL_DOG";
	public const string achievement_upgrade_skull_of_death = "ACHIEVEMENT_ID_UPGRADE_SKULL_OF_DEATH";
	/// <summary>
	/// Holds the same string as leaderboard_liderstable, so either name yields the same leaderboard
	/// ID. Editing one constant does not change the other.
	/// </summary>
	public const string leaderboard_endlessmode = "LEADERBOARD_ID_LIDERSTABLE";
	public const string leaderboard_godmode = "LEADERBOARD_ID_GODMODE";
}
