/*
 * Reports shield progress to Google Play Games. When the user is signed in, the level goes to the
 * shield leaderboard as a score, and a level that exactly equals 5, 10, … 75 also unlocks its
 * shield achievement. This class overrides AchieveWeapon.CheckAchieve without calling it, so
 * weapon reports are not sent for shields.
 */
using GooglePlayGames;
using UnityEngine;

public class AchieveShield : AchieveWeapon
{
    public override void CheckAchieve(int level)
    {
        // A signed-out user causes an early return, so neither the score nor an achievement is
        // sent, and nothing is kept for later.
        if (Social.localUser.authenticated == false)
        {
            return;
        }

        // The score report is unconditional after sign-in, so a level of 1 or 100 updates the
        // leaderboard even though no case matches it.
        PlayGamesPlatform.Instance.ReportScore(level, "YOUR_LEADERBOARD_ID_SHIELD", null);
        // Matching is by equality, not by range. Going from 14 straight to 16 leaves the level-15
        // achievement unreported.
        switch (level)
        {
            case 5:
                // Reporting 100 percent unlocks the achievement outright, and passing null as the
                // callback drops any success or failure result.
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_5", 100, null);
                break;
            case 10:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_10", 100, null);
                break;
            case 15:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_15", 100, null);
                break;
            case 20:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_20", 100, null);
                break;
            case 25:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_25", 100, null);
                break;
            case 30:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_30", 100, null);
                break;
            case 35:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_35", 100, null);
                break;
            case 40:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_40", 100, null);
                break;
            case 45:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_45", 100, null);
                break;
            case 50:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_50", 100, null);
                break;
            case 55:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_55", 100, null);
                break;
            case 60:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_60", 100, null);
                break;
            case 65:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_65", 100, null);
                break;
            case 70:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_70", 100, null);
                break;
            case 75:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_SHIELD_75", 100, null);
                break;
        }
    }
}
