// Stand-in for the Tapjoy SDK: Connect succeeds at once (OnConnectSuccess); a placement's content is
// ready once requested while connected, and ShowContent raises OnContentShow then OnContentDismiss.
// The offerwall earns nothing: GetCurrencyBalance finds 0, so OnEarnedCurrency is never raised.
// Connection state and subscribers are cleared on Engine.OnReset.
using UnityEngine;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public delegate void OnConnectSuccessHandler();
        public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);

        public static event OnConnectSuccessHandler OnConnectSuccess;
        public static event OnEarnedCurrencyHandler OnEarnedCurrency;

        public static bool IsConnected { get; private set; }

        static Tapjoy()
        {
            Engine.OnReset += () => { IsConnected = false; OnConnectSuccess = null; OnEarnedCurrency = null; };
        }

        /// <summary>
        /// The Tapjoy SDK connects asynchronously and can report failure through OnConnectFailure,
        /// an event this stub lacks.
        /// </summary>
        public static void Connect()
        {
            StandIn.Log("Tapjoy", "Connect");
            IsConnected = true;
            OnConnectSuccess?.Invoke();
        }

        /// <summary>
        /// This only logs; the SDK answers through OnGetCurrencyBalanceResponse, which this stub
        /// lacks, so no balance ever reaches the game.
        /// </summary>
        public static void GetCurrencyBalance() => StandIn.Log("Tapjoy", "GetCurrencyBalance -> 0");
        public static void SpendCurrency(int amount) => StandIn.Log("Tapjoy", "SpendCurrency " + amount);
        public static void ShowDefaultEarnedCurrencyAlert() => StandIn.Log("Tapjoy", "ShowDefaultEarnedCurrencyAlert");
        public static void SetPushNotificationDisabled(bool disable) =>
            StandIn.Log("Tapjoy", "SetPushNotificationDisabled " + disable);
    }

    public class TJPlacement
    {
        public delegate void OnContentShowHandler(TJPlacement placement);
        public delegate void OnContentDismissHandler(TJPlacement placement);

        public static event OnContentShowHandler OnContentShow;
        public static event OnContentDismissHandler OnContentDismiss;

        static TJPlacement() { Engine.OnReset += () => { OnContentShow = null; OnContentDismiss = null; }; }

        readonly string _name;
        bool _ready;

        TJPlacement(string name) { _name = name; }

        public static TJPlacement CreatePlacement(string placementName) => new TJPlacement(placementName);

        public void RequestContent()
        {
            StandIn.Log("Tapjoy", "RequestContent " + _name);
            _ready = Tapjoy.IsConnected;
        }

        public bool IsContentReady() => _ready;

        public void ShowContent()
        {
            if (!_ready)
                return;
            _ready = false;
            StandIn.Log("Tapjoy", "ShowContent " + _name);
            OnContentShow?.Invoke(this);
            OnContentDismiss?.Invoke(this);
        }
    }
}
