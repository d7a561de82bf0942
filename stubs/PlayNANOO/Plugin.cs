// Stand-in for the PlayNANOO plugin: Plugin sends each request to the stand-in GameServer and hands
// the reply on the next frame (a coroutine on this component; at once if it is inactive) to the
// delegate the code set on the EventHandler beside it (read at delivery, as the real slot is) or to
// the callback argument. Without internet every request is answered ResultType.INTERNET; without a
// player (SetInfo with no UUID) with ResultType.ERROR. Receipt checks are always refused; the forum's
// sticky threads are the server's threads.txt. Web pages (forum, help) only write a stand-in line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PlayNANOO
{
    public delegate void PlayNANOODelegate(Dictionary<string, object> dictionary);

    public static class ResultType
    {
        public const string SUCCESS = "SUCCESS";
        public const string INTERNET = "INTERNET";
        public const string ERROR = "ERROR";
    }

    public class EventHandler : MonoBehaviour
    {
        public PlayNANOODelegate OnAccessDelegate { get; set; }
        public PlayNANOODelegate OnForumDelegate { get; set; }
        public PlayNANOODelegate OnCouponDelegate { get; set; }
        public PlayNANOODelegate OnPostboxDelegate { get; set; }
        public PlayNANOODelegate OnReceiptDelegate { get; set; }
        public PlayNANOODelegate OnStorageDelegate { get; set; }
    }

    public class Plugin : MonoBehaviour
    {
        string _uuid;
        string _nickname;
        int _versionCode;

        public void SetInfo(string uuid, string nickname, int versionCode)
        {
            _uuid = uuid;
            _nickname = nickname;
            _versionCode = versionCode;
        }

        public void Init(bool b) =>
            Send("Init", h => h.OnAccessDelegate, null, () => GameServer.Access(_uuid, _nickname, _versionCode));

        // ---- web pages ----
        public void OpenForum() => StandIn.Log("PlayNANOO", "OpenForum");
        public void OpenForumView(string url) => StandIn.Log("PlayNANOO", "OpenForumView " + url);
        public void OpenHelp() => StandIn.Log("PlayNANOO", "OpenHelp");

        /// <summary>
        /// The language and section only go into the log line, and the threads depend on limit
        /// alone; the PlayNANOO plugin's request names the forum language and section it wants.
        /// </summary>
        public void ForumThread(string language, string section, int limit) =>
            Send("ForumThread " + language + " " + section + " " + limit, h => h.OnForumDelegate, null,
                () => GameServer.Threads(limit));

        // ---- purchases and coupons ----
        public void ReceiptVerification(string productId, string receipt, string signatureOrCurrency, string skuOrPrice) =>
            Send("ReceiptVerification " + productId, h => h.OnReceiptDelegate, null,
                () => GameServer.Reply(ResultType.ERROR, "message", "receipt refused"));

        public void CouponCheck(string code) =>
            Send("CouponCheck " + code, h => h.OnCouponDelegate, null, () => GameServer.Coupon(code));

        // ---- postbox ----
        public void PostboxItemSend(string itemCode, int itemCount, short itemExpireDay, string itemMessage) =>
            Send("PostboxItemSend " + itemCode + " x" + itemCount + " " + itemExpireDay + "d", h => h.OnPostboxDelegate, null,
                () => GameServer.PostboxSend(_uuid, itemCode, itemCount, itemExpireDay, itemMessage));

        public void PostboxItem() =>
            Send("PostboxItem", h => h.OnPostboxDelegate, null, () => GameServer.PostboxList(_uuid));

        public void PostboxItemUse(string itemUID) =>
            Send("PostboxItemUse " + itemUID, h => h.OnPostboxDelegate, null, () => GameServer.PostboxUse(_uuid, itemUID));

        public void PostboxClear() =>
            Send("PostboxClear", h => h.OnPostboxDelegate, null, () => GameServer.PostboxClear(_uuid));

        public void PostboxSubscriptionRegister(string productUID) =>
            Send("PostboxSubscriptionRegister " + productUID, h => h.OnPostboxDelegate, null,
                () => GameServer.SubscriptionRegister(_uuid, productUID));

        // ---- storage ----
        public void StorageSave(string storageKey, string value, bool canMove) =>
            Send("StorageSave " + storageKey, h => h.OnStorageDelegate, null,
                () => GameServer.StorageSave(_uuid, storageKey, value, canMove));

        public void StorageLoad(string storageKey) =>
            Send("StorageLoad " + storageKey, h => h.OnStorageDelegate, null, () => GameServer.StorageLoad(storageKey));

        // ---- ranking ----
        public void RankingRecord(string uid, string nationCode, double score, string data, PlayNANOODelegate callback) =>
            Send("RankingRecord " + uid + " " + score.ToString(CultureInfo.InvariantCulture), null, callback,
                () => GameServer.RankingRecord(uid, _uuid, _nickname, nationCode, score, data));

        public void Ranking(string uid, int limit, PlayNANOODelegate callback) =>
            Send("Ranking " + uid + " " + limit, null, callback, () => GameServer.Ranking(uid, limit));

        public void RankingMy(string uid, PlayNANOODelegate callback) =>
            Send("RankingMy " + uid, null, callback, () => GameServer.RankingMy(uid, _uuid, _nickname));

        // ---- delivery ----
        void Send(string what, Func<EventHandler, PlayNANOODelegate> slot, PlayNANOODelegate callback,
            Func<Dictionary<string, object>> serve)
        {
            Dictionary<string, object> reply =
                Application.internetReachability == NetworkReachability.NotReachable ? GameServer.Reply(ResultType.INTERNET)
                : string.IsNullOrEmpty(_uuid) ? GameServer.Reply(ResultType.ERROR, "message", "no player")
                : serve();
            StandIn.Log("PlayNANOO", what + " -> " + reply["status"]);
            if (gameObject != null && gameObject.activeInHierarchy && enabled)
                StartCoroutine(Deliver(slot, callback, reply));
            else
                Hand(slot, callback, reply);
        }

        IEnumerator Deliver(Func<EventHandler, PlayNANOODelegate> slot, PlayNANOODelegate callback, Dictionary<string, object> reply)
        {
            yield return null;
            Hand(slot, callback, reply);
        }

        void Hand(Func<EventHandler, PlayNANOODelegate> slot, PlayNANOODelegate callback, Dictionary<string, object> reply)
        {
            if (callback == null && slot != null)
            {
                EventHandler handler = gameObject != null ? GetComponent<EventHandler>() : null;
                if (handler != null)
                    callback = slot(handler);
            }
            callback?.Invoke(reply);
        }
    }
}
