/*
 * Reports pet progress to Google Play Games. A signed-in call sends the pet level as a leaderboard
 * score, then unlocks the pet achievement for that exact level if it is one of the fifteen steps
 * from 5 to 75. Because it replaces the inherited weapon logic without calling base, only pet ids
 * are reported.
 */
using GooglePlayGames;
using UnityEngine;

public class AchievePet : AchieveWeapon
{
    public override void CheckAchieve(int level)
    {
        // The guard returns before any report when the user is not authenticated. Nothing is
        // retried later by this method.
        if (Social.localUser.authenticated == false)
        {
            return;
        }

        // The score is reported for every level, including levels that match no case below, such
        // as 12.
        PlayGamesPlatform.Instance.ReportScore(level, "YOUR_LEADERBOARD_ID_PET", null);
        // Levels below 5, above 75, or between steps (for example 33) fall through the switch with
        // no achievement call.
        switch (level)
        {
            case 5:
                // The value 100 marks the achievement as fully unlocked, and the null callback
                // ignores the outcome.
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_5", 100, null);
                break;
            case 10:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_10", 100, null);
                break;
            case 15:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_15", 100, null);
                break;
            case 20:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_20", 100, null);
                break;
            case 25:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_25", 100, null);
                break;
            case 30:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_30", 100, null);
                break;
            case 35:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_35", 100, null);
                break;
            case 40:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_40", 100, null);
                break;
            case 45:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_45", 100, null);
                break;
            case 50:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_50", 100, null);
                break;
            case 55:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_55", 100, null);
                break;
            case 60:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_60", 100, null);
                break;
            case 65:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_65", 100, null);
                break;
            case 70:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_70", 100, null);
                break;
            case 75:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_PET_75", 100, null);
                break;
        }
    }
}
