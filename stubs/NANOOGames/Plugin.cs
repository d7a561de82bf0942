// Stand-in for the NANOOGames plugin (the publisher's notice service): Init reads the server's
// notice.txt (PlayNANOO.GameServer) and answers at once through OnNANOOGamesDelegate. An update is
// required when its version is above the game's; the cross promotion is blocked unless block=0, and
// its image is the promotion address; the ad networks get their percentages. A key not there (or no
// file) answers as before: no update, blocked, no promotion, no banner, 100 percent (the code's own
// default). banner=<image address>,<url> is the one banner. Opening fan pages and the cross
// promotion only writes a stand-in line.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace NANOOGames
{
    public delegate void NANOOGamesDelegate();

    public class Plugin : MonoBehaviour
    {
        public const int ADPercent = 100;

        Dictionary<string, string> _notice = new Dictionary<string, string>();

        public string GameUUID { get; set; }
        public string GameNickname { get; set; }
        public string GameLanguage { get; set; }
        public int VersionCode { get; set; }
        public NANOOGamesDelegate OnNANOOGamesDelegate { get; set; }

        public void Init()
        {
            StandIn.Log("NANOOGames", "Init " + GameUUID + " " + GameLanguage + " v" + VersionCode);
            _notice = PlayNANOO.GameServer.Notice();
            OnNANOOGamesDelegate?.Invoke();
        }

        public bool GetUpdate() => Number("version", VersionCode) > VersionCode;
        public bool GetBlock() => Number("block", 1) != 0;
        public Dictionary<string, string> GetCrossPromotion() =>
            _notice.TryGetValue("promotion", out string image) ? new Dictionary<string, string> { ["image"] = image } : null;
        public ArrayList GetBanner()
        {
            ArrayList banner = new ArrayList();
            if (_notice.TryGetValue("banner", out string value) && value.Split(',', 2) is string[] f && f.Length == 2)
                banner.Add(new Dictionary<string, string> { ["image"] = f[0].Trim(), ["url"] = f[1].Trim() });
            return banner;
        }
        public int GetADPercent(string network) => Number(network, ADPercent);

        int Number(string key, int otherwise) =>
            _notice.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : otherwise;

        public void OpenCrossPromotion() => StandIn.Log("NANOOGames", "OpenCrossPromotion");
        public void FacebookFanPage() => StandIn.Log("NANOOGames", "FacebookFanPage");
        public void TwitterFanPage() => StandIn.Log("NANOOGames", "TwitterFanPage");
    }
}
