/*
 * Base component for equipment achievement reporting on Google Play Games. Its virtual
 * CheckAchieve sends the weapon level as a leaderboard score and unlocks the weapon achievement
 * whose step, from 5 to 75 in fives, equals the level. AchieveHelmet, AchievePet and AchieveShield
 * override it completely, each with its own ids, so callers can hold any of them as an
 * AchieveWeapon.
 */
using GooglePlayGames;
using UnityEngine;

public class AchieveWeapon : MonoBehaviour
{
    /// <summary>
    /// Overrides do not call this version, so its weapon ids are reported only by an AchieveWeapon
    /// that is not one of those subclasses.
    /// </summary>
    public virtual void CheckAchieve(int level)
    {
        // Without an authenticated local user the method returns at once and sends nothing.
        if (Social.localUser.authenticated == false)
        {
            return;
        }

        // The leaderboard gets every level, for example 42, even when no achievement matches it.
        PlayGamesPlatform.Instance.ReportScore(level, "YOUR_LEADERBOARD_ID_WEAPON", null);
        // Cases compare for exact equality, so only levels 5, 10, … 75 unlock anything. Skipped
        // levels stay unreported.
        switch (level)
        {
            case 5:
                // Progress 100 unlocks the achievement fully, and with the null callback the
                // result is not observed.
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_5", 100, null);
                break;
            case 10:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_10", 100, null);
                break;
            case 15:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_15", 100, null);
                break;
            case 20:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_20", 100, null);
                break;
            case 25:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_25", 100, null);
                break;
            case 30:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_30", 100, null);
                break;
            case 35:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_35", 100, null);
                break;
            case 40:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_40", 100, null);
                break;
            case 45:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_45", 100, null);
                break;
            case 50:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_50", 100, null);
                break;
            case 55:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_55", 100, null);
                break;
            case 60:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_60", 100, null);
                break;
            case 65:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_65", 100, null);
                break;
            case 70:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_70", 100, null);
                break;
            case 75:
                PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_ID_WEAPON_75", 100, null);
                break;
        }
    }
}
