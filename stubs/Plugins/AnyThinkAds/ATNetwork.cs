// Stands in for the AnyThink ad network behind AnyThinkAds.Api: every load fills after a short delay (virtual time),
// each fill carries a simulated eCPM, and shows play their callbacks out over the following frames.
using System;
using System.Collections.Generic;
using AnyThinkAds.ThirdParty.MiniJSON;
using UnityEngine;

namespace AnyThinkAds.Api
{
    internal class ATNetwork : MonoBehaviour
    {
        private const float LoadSeconds = 0.5f;

        private class Pending
        {
            public float Remaining;
            public Action Action;
        }

        private static ATNetwork instance;
        private static readonly System.Random random = new System.Random();

        private readonly HashSet<string> loading = new HashSet<string>();
        /// <summary>
        /// Filled placements and the eCPM (CNY per thousand shows) of their ad.
        /// </summary>
        private readonly Dictionary<string, double> ready = new Dictionary<string, double>();
        private readonly List<Pending> pendings = new List<Pending>();
        /// <summary>
        /// Banners and native views on screen.
        /// </summary>
        internal readonly HashSet<string> Showing = new HashSet<string>();

        internal static ATNetwork Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("[AnyThink]");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<ATNetwork>();
                }
                return instance;
            }
        }

        /// <summary>
        /// Requests an ad; loaded runs when it has filled. A request while one is under way joins it.
        /// </summary>
        internal void Load(string placementId, Action loaded)
        {
            if (!loading.Add(placementId))
            {
                return;
            }
            Debug.Log("AnyThink: load " + placementId);
            After(LoadSeconds, () =>
            {
                loading.Remove(placementId);
                ready[placementId] = Math.Round(5 + random.NextDouble() * 75, 2);
                loaded();
            });
        }

        internal bool IsLoading(string placementId)
        {
            return loading.Contains(placementId);
        }

        internal bool IsReady(string placementId)
        {
            return ready.ContainsKey(placementId);
        }

        /// <summary>The JSON that checkAdStatus answers: whether the placement is loading and whether it is ready.</summary>
        internal string Status(string placementId)
        {
            return Json.Serialize(new Dictionary<string, object>
            {
                { "isLoading", IsLoading(placementId) },
                { "isReady", IsReady(placementId) }
            });
        }

        /// <summary>
        /// Takes the filled ad of the placement for a show (used up unless it stays, as a banner does) and gives its callback info.
        /// </summary>
        internal ATCallbackInfo Show(string placementId, string format, bool useUp)
        {
            double ecpm = ready[placementId];
            if (useUp)
            {
                ready.Remove(placementId);
            }
            return new ATCallbackInfo(new Dictionary<string, object>
            {
                { "id", Guid.NewGuid().ToString("N") },
                { "adunit_id", placementId },
                { "adunit_format", format },
                { "adsource_price", ecpm },
                { "publisher_revenue", ecpm / 1000 },
                { "currency", "CNY" }
            });
        }

        /// <summary>
        /// Runs action on the main thread once seconds of game time have passed (0: next frame).
        /// </summary>
        internal void After(float seconds, Action action)
        {
            pendings.Add(new Pending { Remaining = seconds, Action = action });
        }

        private void Update()
        {
            foreach (Pending pending in pendings.ToArray())
            {
                pending.Remaining -= Time.deltaTime;
                if (pending.Remaining <= 0f)
                {
                    pendings.Remove(pending);
                    pending.Action();
                }
            }
        }
    }

    public class ATCallbackInfo
    {
        private readonly Dictionary<string, object> info;

        internal ATCallbackInfo(Dictionary<string, object> info)
        {
            this.info = info;
        }

        public Dictionary<string, object> toDictionary()
        {
            return new Dictionary<string, object>(info);
        }
    }

    public class ATSize
    {
        public ATSize(int width, int height, bool usesPixel = false)
        {
        }
    }
}
