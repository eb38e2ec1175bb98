using UnityEngine;

/// <summary>
/// Reports achievements to the device's social service; it sits on the persistent GameManager object.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	public void AchievementForRecord()
	{
		ReportAchievement(GPGSIds.achievement_world_record);
	}

	public void AchievementForShare()
	{
		ReportAchievement(GPGSIds.achievement_andromeda_star);
	}

	// 100 unlocks the achievement.
	void ReportAchievement(string achievementID)
	{
		Social.ReportProgress(achievementID, 100.0f, (bool success) => {
			if (!success) {
				Debug.Log("Achievement not reported: " + achievementID);
			}
		});
	}
}
