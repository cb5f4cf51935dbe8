/*
 * Holds the ADV setting data and a name-keyed table of exported scenarios for the story
 * controller, and keeps them across scene loads when dontDestroyOnLoad is set. Data arrives by one
 * of three routes: handed in directly, decoded from an asset bundle in streaming assets, or
 * fetched through the asset bundle loader. Each route passes the loaded objects to SetData, sets
 * IsLoaded on success, and then invokes the caller's callback with an AsyncResult. Both coroutine
 * loads wait while a server load is flagged as running, though only the server path sets that
 * flag.
 */
namespace App.Model
{
    using UnityEngine;
    using System.Collections;
    using Utage;
    using System.Collections.Generic;
    using System.IO;
    using App;
    using App.Data;

    /// <summary>
    /// ストーリーのデータ配信用クラス
    /// </summary>
    public class AdvData : MonoBehaviour
    {
        #region リソース読み込み
        [SerializeField]
        private AdvSettingDataManager settingDataManager;
        /// <summary>
        /// Keyed by asset name. GetScenario reads from it, and SetData rebuilds it on each load.
        /// </summary>
        SortedList<string, AdvScenarioDataExported> exportedScenarioDataTbl = new SortedList<string, AdvScenarioDataExported>();
        /// <summary>
        /// Reset to false when a bundle load begins and set true only after SetData. It stays false
        /// after a failed load.
        /// </summary>
        public bool IsLoaded { get; private set; }
        /// <summary>
        /// Set only by the server path, from the start of the loader call until its callback.
        /// </summary>
        bool isLoading;

        public static AdvData Instance
        {
            get
            {
                return SingletonHelper<AdvData>.GetInstance(false, false);
            }
        }
        
        public bool dontDestroyOnLoad = true;
        
        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(this.gameObject);
            }
        }

        /// <summary>シナリオデータの取得</summary>
        /// <param name="name">取得したいシナリオデータの名</param>
        public AdvScenarioDataExported GetScenario(string name)
        {
            AdvScenarioDataExported scenario = null;
            // An unknown name returns null. StartEngine treats null as fatal.
            exportedScenarioDataTbl.TryGetValue(name, out scenario);
            return scenario;
        }

        /// <summary>設定データの取得</summary>
        public AdvSettingDataManager GetSetting()
        {
            return settingDataManager;
        }

        public void LoadFromServer(StoryState story, System.Action<AsyncResult> callback)
        {
            IsLoaded = false;
            StartCoroutine(CoLoadFromServer(story, callback));
        }

        public void LoadFromStreamingAssets(StoryState story, System.Action<AsyncResult> callback)
        {
            IsLoaded = false;
            StartCoroutine(CoLoadFromAssetStreaming(story, callback));
        }

        public void Load(StoryState story, System.Action<AsyncResult> callback)
        {
            // AppConfig chooses the source: streaming assets when UseStreamingAssets is set,
            // otherwise the server.
            if (AppConfig.UseStreamingAssets)
            {
                LoadFromStreamingAssets(story, callback);
            }
            else
            {
                LoadFromServer(story, callback);
            }
        }

        public void Load(AdvSettingDataManager setting, AdvScenarioDataExported[] scenario, System.Action<AsyncResult> callback)
        {
            // Synchronous route. The data goes through the same SetData as bundle loads, and the
            // callback runs with a default AsyncResult before Load returns.
            List<Object> data = new List<Object>();
            data.Add(setting);
            data.AddRange(scenario);
            SetData(data.ToArray());
            IsLoaded = true;
            callback.Invoke(new AsyncResult());
        }

        IEnumerator CoLoadFromServer(StoryState story, System.Action<AsyncResult> callback)
        {
            // When a load is already running, this waits until it has finished.
            while (isLoading)
            {
                yield return 0;
            }
            isLoading = true;
            RenvavoAssetBundleLoader.Instance.LoadScenario(result => {
                LoadScenarioCallback(result, callback);
            }, story.StoryInfo, gameObject);
        }

        void LoadScenarioCallback(AssetBundleLoader.Result result, System.Action<AsyncResult> callback)
        {
            if (result.errorCode == AssetBundleLoader.ErrorCode.None)
            {
                SetData(result.allAssets);
                IsLoaded = true;
            }
            // Cleared even on error, so waiting loads can go ahead. The AsyncResult wraps the
            // loader result, so the caller sees its error code.
            isLoading = false;
            callback.Invoke(new AsyncResult(result));
        }

        void SetData(Object[] allData)
        {
            // Rebuilt from scratch on every load. If the new data holds no setting, the setting
            // field keeps its earlier value. Objects of other types are skipped, and two scenarios
            // with the same name make SortedList.Add throw.
            exportedScenarioDataTbl.Clear();
            foreach (Object data in allData)
            {
                if (data is AdvSettingDataManager)
                {
                    settingDataManager = (AdvSettingDataManager)data;
                }
                else if (data is AdvScenarioDataExported)
                {
                    exportedScenarioDataTbl.Add(data.name, (AdvScenarioDataExported)data);
                }
            }
        }

        IEnumerator CoLoadFromAssetStreaming(StoryState story, System.Action<AsyncResult> callback)
        {
            while (isLoading)
            {
                yield return 0;
            }
            // Reads the whole file into memory and decodes it. A null bundle reports a fatal load
            // error through the callback, and IsLoaded stays false.
            string assetBundleFilePath = Application.streamingAssetsPath + "/" + story.AssetBundleName;
            byte[] assetBundleFile = File.ReadAllBytes(assetBundleFilePath);
            var bundle = AssetBundleDecoder.DecodeOverEncryptedMultipleAssetBundle(assetBundleFile);
            if (bundle == null)
            {
                callback.Invoke(new AsyncResult(ErrorCode.AssetBundleLoadError, ErrorHandleType.Fatal, Localization.Get("failed_to_get_data")));
                yield break;
            }
            SetData(bundle.LoadAll());
            // Unload(false) releases the bundle but keeps the objects already loaded from it,
            // which SetData has stored.
            bundle.Unload(false);
            IsLoaded = true;
            callback.Invoke(new AsyncResult());
        }
        #endregion
    }
}
