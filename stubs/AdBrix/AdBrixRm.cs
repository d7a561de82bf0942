// Stand-in for the AdBrix Remastered analytics SDK: sends nothing, writes one stand-in line per call.
using UnityEngine;

namespace AdBrixRmAOS
{
    public static class AdBrixRm
    {
        public static void InitPlugin() => StandIn.Log("AdBrixRm", "InitPlugin");
        public static void startSession() => StandIn.Log("AdBrixRm", "startSession");
        public static void endSession() => StandIn.Log("AdBrixRm", "endSession");
    }
}
