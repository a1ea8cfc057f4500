/*
 * Maps level progress onto integer preferences. The current group and the current level sit under
 * two fixed keys. Each group's highest unlocked level is kept under LAST_UNLOCKED_LEVEL_ plus the
 * group, its unlock flag under GROUP_UNLOCKED_ plus the group, and each level's stars under
 * STARS_group_level. Every read falls back to a default when its key is unset, so nothing needs
 * seeding.
 */
namespace QualatraLevelManager
{
/// <summary>
/// Progress through 4 groups of 18 levels, kept in PreviewLabs.PlayerPrefs. Group 1 is open with
/// its level 1 from the start; unlocks never go back.
/// </summary>
public static class LevelManager
{
	public const string CURRENT_GROUP_LEVEL_TAG = "CURRENT_GROUP_LEVEL";
	const string CURRENT_LEVEL_TAG = "CURRENT_LEVEL";
	const int GROUPS_COUNT = 4;
	const int LEVELS_IN_GROUP = 18;

	public static int GetLevelsCountInGroup(int group)
	{
		// Groups outside 1 to 4 count 0 levels; for example group 5 gives 0 and group 2 gives 18.
		return group >= 1 && group <= GROUPS_COUNT ? LEVELS_IN_GROUP : 0;
	}

	public static bool IsGroupCoomingSoon(int group)
	{
		// Only numbers above 4 count as coming soon; 0 or a negative group does not.
		return group > GROUPS_COUNT;
	}

	public static int GetCurrentGroup()
	{
		return PreviewLabs.PlayerPrefs.GetInt(CURRENT_GROUP_LEVEL_TAG, 1);
	}

	public static void SetCurrentGroup(int group)
	{
		PreviewLabs.PlayerPrefs.SetInt(CURRENT_GROUP_LEVEL_TAG, group);
	}

	/// <summary>
	/// One value for all groups: NavigationButtons sets the level before the group.
	/// </summary>
	public static int GetCurrentLevelInCurrentGroup()
	{
		return PreviewLabs.PlayerPrefs.GetInt(CURRENT_LEVEL_TAG, 1);
	}

	public static void SetCurrentLevelInCurrentGroup(int level)
	{
		PreviewLabs.PlayerPrefs.SetInt(CURRENT_LEVEL_TAG, level);
	}

	public static void UnlockGroup(int group)
	{
		PreviewLabs.PlayerPrefs.SetInt("GROUP_UNLOCKED_" + group, 1);
	}

	public static bool IsUnlockedGroup(int group)
	{
		return group == 1 || PreviewLabs.PlayerPrefs.GetInt("GROUP_UNLOCKED_" + group, 0) == 1;
	}

	public static int GetLastUnlockedLevelInGroup(int group)
	{
		// An unset group 1 reads as 1 and any other unset group as 0, so a fresh group 2 has no
		// level open.
		return PreviewLabs.PlayerPrefs.GetInt("LAST_UNLOCKED_LEVEL_" + group, group == 1 ? 1 : 0);
	}

	public static void UnlockNextLevelInGroup(int group, int level)
	{
		// With 5 stored, unlocking 3 leaves 5, and unlocking 6 stores 6.
		if (level > GetLastUnlockedLevelInGroup(group))
		{
			PreviewLabs.PlayerPrefs.SetInt("LAST_UNLOCKED_LEVEL_" + group, level);
		}
	}

	public static int GetStars(int group, int level)
	{
		return PreviewLabs.PlayerPrefs.GetInt("STARS_" + group + "_" + level, 0);
	}

	/// <summary>
	/// Overwrites with no comparison, so fewer stars on a replay replace more.
	/// </summary>
	public static void SetStars(int group, int level, int stars)
	{
		PreviewLabs.PlayerPrefs.SetInt("STARS_" + group + "_" + level, stars);
	}
}
}
