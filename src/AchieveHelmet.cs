/*
 * Reports helmet progress to Google Play Games. Each signed-in call posts the level as a score to
 * the helmet leaderboard, and when the level is a multiple of 5 from 5 to 75 it also unlocks the
 * matching helmet achievement. It overrides AchieveWeapon.CheckAchieve without calling the base,
 * so none of the weapon ids are touched.
 */
using GooglePlayGames;
using UnityEngine;

public class AchieveHelmet : AchieveWeapon
{
    public override void CheckAchieve(int level)
    {
        // When the player is signed out, the call sends nothing and stores nothing, so a milestone
        // reached then is not reported by this call.
        if(Social.localUser.authenticated == false)
        {
            return;
        }

        // The score is sent before the switch on every signed-in call, so a level such as 7 or 80
        // still reaches the leaderboard but unlocks no achievement.
        PlayGamesPlatform.Instance.ReportScore(level, "YOUR_LEADERBOARD_ID_HELMET", null);
        // Only exact matches unlock. A jump from level 4 to level 6 never passes through case 5,
        // so that achievement is not reported.
        switch (level)
        {
            case 5:
                // A progress of 100 completes the achievement in one step, and the null callback
                // means the result is never checked.
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_5", 100, null);
                break;
            case 10:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_10", 100, null);
                break;
            case 15:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_15", 100, null);
                break;
            case 20:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_20", 100, null);
                break;
            case 25:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_25", 100, null);
                break;
            case 30:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_30", 100, null);
                break;
            case 35:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_35", 100, null);
                break;
            case 40:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_40", 100, null);
                break;
            case 45:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_45", 100, null);
                break;
            case 50:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_50", 100, null);
                break;
            case 55:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_55", 100, null);
                break;
            case 60:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_60", 100, null);
                break;
            case 65:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_65", 100, null);
                break;
            case 70:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_70", 100, null);
                break;
            case 75:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_HELMET_75", 100, null);
                break;
        }
    }
}
