// Stand-in for the NANOOGames plugin (the publisher's notice service): Init answers at once through
// OnNANOOGamesDelegate; no update is required, the cross promotion is blocked (there is none), there is
// no banner, and both ad networks get a fixed 100 percent (the code's own default). Opening fan pages
// and the cross promotion only writes a stand-in line.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace NANOOGames
{
    public delegate void NANOOGamesDelegate();

    public class Plugin : MonoBehaviour
    {
        public const int ADPercent = 100;

        public string GameUUID { get; set; }
        public string GameNickname { get; set; }
        public string GameLanguage { get; set; }
        public int VersionCode { get; set; }
        public NANOOGamesDelegate OnNANOOGamesDelegate { get; set; }

        public void Init()
        {
            StandIn.Log("NANOOGames", "Init " + GameUUID + " " + GameLanguage + " v" + VersionCode);
            OnNANOOGamesDelegate?.Invoke();
        }

        public bool GetUpdate() => false;
        public bool GetBlock() => true;
        public Dictionary<string, string> GetCrossPromotion() => null;
        public ArrayList GetBanner() => new ArrayList();
        public int GetADPercent(string network) => ADPercent;

        public void OpenCrossPromotion() => StandIn.Log("NANOOGames", "OpenCrossPromotion");
        public void FacebookFanPage() => StandIn.Log("NANOOGames", "FacebookFanPage");
        public void TwitterFanPage() => StandIn.Log("NANOOGames", "TwitterFanPage");
    }
}
