/*
 * Downloads two sets of cross-promotion banners at startup and gives their textures and click URLs
 * to UI code. It also owns a few game-wide flags and the Escape-key pre-close window. Start
 * launches one coroutine per feed. Each coroutine fills its container and sets its ready flag only
 * after the whole feed has loaded, so callers of GetAdTexture should check BackscreenAdsReady or
 * MainAdsReady first. Both feeds skip entries whose ad URL contains BundleId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;



    /// <summary>
    /// This class is responsible for fetching Ias Banners On Static And Main Ads.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        #region Ads Fields

	    /// <summary>
	    /// Index that GetAdTexture falls back to; with value 3 it is the fourth fetched banner, so
	    /// at least four back-screen ads must have loaded for the fallback to work.
	    /// </summary>
	    private const int BackscreenAdLimit = 3;
        private const string IasStaticAds = "http://ads.example/ad/31.json";
        #endregion

        #region Variables

        public List<GameObject> PlayerCars;
        public List<Color> MiniMapColors; 
        public int PlayerCarIndex;
        public string JsonUrl;
        public string BundleId;
        public string GameUrl;
        public GameObject PreCloseWindow;
        [HideInInspector] public int UnlockedLevel;
	    [HideInInspector] public int LevelIndex;
        [HideInInspector] public bool BackscreenAdsReady;
        [HideInInspector] public bool MainAdsReady;
        /// <summary>
        /// Update sets this when the pre-close window opens, and from then on it blocks further
        /// Escape handling.
        /// </summary>
        [HideInInspector] public bool Preclose;
		/// <summary>
		/// GameStartCamera sets this true when the countdown ends, and GameplayUI sets it false
		/// when leaving or restarting the race.
		/// </summary>
		[HideInInspector] public bool Race;

        /// <summary>
        /// Containers For Ias App!
        /// </summary>
        public List<IasBackscreenBannerDetails> BackscreenAds;

        /// <summary>
        /// The outer index is the slot number minus one: MainAds[0] holds every banner with slot 1,
        /// MainAds[1] those with slot 2, and so on.
        /// </summary>
        public List<List<IasMainBannerDetails>> MainAds;

        #endregion

        /// <summary>
        /// Unity Start Is Called.
        /// </summary>
        private void Start()
        {
            // Pause and pre-close set timeScale to 0, so normal speed is restored on start.
            Time.timeScale = 1;
            UserData.Load();
            BackscreenAds = new List<IasBackscreenBannerDetails>();
            MainAds = new List<List<IasMainBannerDetails>>();
            StartCoroutine(FetchBackscreenAds());
            StartCoroutine(FetchMainAds());
	        // Keeps the screen from dimming during play.
	        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        #region Update
        private void Update()
        {
            // Because of the Preclose check, only one window opens; it freezes time and mutes all
            // audio through AudioListener.volume.
            if (!Preclose && Input.GetKeyDown(KeyCode.Escape))
            {
                AudioListener.volume = 0;
                Instantiate(PreCloseWindow);
                Time.timeScale = 0;
                Preclose = true;
                GoogleAnalytics.Instance.LogEvent("Back Screen", "Opened");
                AdMob_Manager.Instance.hideBanner(true);
            }
        } 
        #endregion

        #region Coroutines
        private IEnumerator FetchBackscreenAds()
        {
            var jsonWWW = new WWW(IasStaticAds);

            yield return jsonWWW;

            // A network error or empty body ends the coroutine early, leaving BackscreenAdsReady
            // false and the list empty.
            if (!string.IsNullOrEmpty(jsonWWW.error) || string.IsNullOrEmpty(jsonWWW.text))
            {
                jsonWWW.Dispose();
                yield break;
            }

            JSONNode rootNode = JSON.Parse(jsonWWW.text);

            foreach (JSONNode node in rootNode["slots"].AsArray)
            {
                string sloturl = node["adurl"];
                string slotimg = node["imgurl"];
                string slotid = node["slotid"];

                if (sloturl.Contains(BundleId))
                    continue;

                // Images download one at a time, so textures are added in the feed's slot order.
                var imgWWW = new WWW(slotimg);
                yield return imgWWW;
                BackscreenAds.Add(new IasBackscreenBannerDetails(sloturl, imgWWW.texture, slotid));
                imgWWW.Dispose();
                yield return null;
            }
            jsonWWW.Dispose();
            BackscreenAdsReady = true;
        }

        private IEnumerator FetchMainAds()
        {
            var jsonWWW = new WWW(JsonUrl);
            yield return jsonWWW;
            // As in the back-screen fetch, a failed or empty response ends the coroutine and
            // MainAdsReady stays false.
            if (!string.IsNullOrEmpty(jsonWWW.error) || string.IsNullOrEmpty(jsonWWW.text))
            {
                jsonWWW.Dispose();
                yield break;
            }
            JSONNode rootNode = JSON.Parse(jsonWWW.text);
            JSONArray sorted = SortJsonAscending(rootNode);
            jsonWWW.Dispose();
            var mainAdsContainer = new List<IasMainBannerDetails>();

            foreach (JSONNode node in sorted)
            {
                string sloturl = node["adurl"];
                string slotimg = node["imgurl"];
                string slotid = node["slotid"];

                if (!sloturl.Contains(BundleId))
                {
                    var imgWww = new WWW(slotimg);
                    yield return imgWww;

                    mainAdsContainer.Add(new IasMainBannerDetails(sloturl, imgWww.texture,
                        int.Parse(slotid[0].ToString())));
                    imgWww.Dispose();
                }
            }
            SplitList(mainAdsContainer, ref MainAds);
            MainAdsReady = true;
        }
        #endregion
        /// <summary>
        /// The sort key is the digit at index 1 of each slot node's ToString text. LINQ OrderBy is
        /// stable, so slots with equal keys keep their feed order. Each slot is serialized and
        /// reparsed into a new JSONArray.
        /// </summary>
        private JSONArray SortJsonAscending(JSONNode rootNode)
        {
            var sortedList = (from JSONNode item in rootNode["slots"].AsArray
                select new KeyValuePair<int, string>(int.Parse(item["slotid"].ToString()[1].ToString()),
                    item.ToString())).OrderBy(sortedItem => sortedItem.Key);

            var result = new JSONArray();

            foreach (var slot in sortedList)
            {
                result.Add(JSON.Parse(slot.Value));
            }
            return result;
        }

        /// <summary>
        /// Collects banners with SlotId 1, then 2, and so on, stopping at the first number that has
        /// no banner. Example: SlotIds 1,1,2,4 give [[1,1],[2]], and the slot-4 banner is dropped
        /// because slot 3 is empty; SlotIds 2,3 with no 1 give nothing. Groups are appended without
        /// clearing splittedList.
        /// </summary>
        public void SplitList(List<IasMainBannerDetails> mainList, ref List<List<IasMainBannerDetails>> splittedList)
        {
            var currentIndex = 1;
            while (true)
            {
                List<IasMainBannerDetails> temp =
                    mainList.Where(
                        banner => banner.SlotId == currentIndex).ToList();
                if (temp.Count > 0)
                {
                    splittedList.Add(temp);
                    currentIndex++;
                }
                else
                    break;
            }
        }


        #region Get Textures
        /// <summary>
        /// GetAdTexture,
        /// Usage:
        /// string url = "";
        /// Image SomeImage;
        /// SomeImage.material.mainTexture = Singleton&lt;GameManager&gt;.Instance.GetAdTexture(true, 1, ref url);
        /// On Click => Application.OpenURL(url);
        /// </summary>
        /// <param name="isBackScreen"> </param>
        /// <param name="id"></param>
        /// <param name="url"> </param>
        /// <returns> </returns>

        public Texture GetAdTexture(bool isBackScreen, int id, ref string url)
        {
            // Back-screen ids are 1-based, so id 1 reads BackscreenAds[0]. If that entry's URL
            // contains BundleId, the entry at BackscreenAdLimit is returned instead and url is
            // overwritten to match.
            if (isBackScreen)
            {
                url = BackscreenAds[id - 1].AdUrl;
                if (url.Contains(BundleId))
                {
                    url = BackscreenAds[BackscreenAdLimit].AdUrl;
                    return BackscreenAds[BackscreenAdLimit].AdTexture;
                }
                else
                {
                    return BackscreenAds[id - 1].AdTexture;
                }
            }
            else
            {
                // Main ids are 0-based group indexes. The integer Random.Range excludes its upper
                // bound, so any banner in the group can be picked. An empty or missing group
                // throws.
                var random = UnityEngine.Random.Range(0, MainAds[id].Count);
                url = MainAds[id][random].AdUrl;
                return MainAds[id][random].AdTexture;
            }
        }

        #endregion
    }
