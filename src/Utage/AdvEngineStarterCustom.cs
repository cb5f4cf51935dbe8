/*
 * Boots the Utage engine from exported setting and scenario data and then starts play. The data
 * can come from a plain or encrypted asset bundle in streaming assets, loaded by asset name as a
 * setting, a scenario and a start scenario, or it can be passed in directly. Every path ends in
 * Initialize, which stores the data, activates the engine object and calls BootFromExportData.
 * StartEngine must follow Initialize. Its coroutine waits for boot loading, starts at the given
 * label or the default start, then waits for the scenario player to finish loading.
 */
namespace Utage
{
    using UnityEngine;
    using System.Collections;
    using App.Data;
    using System.IO;
    using System.Collections.Generic;

    public class AdvEngineStarterCustom : MonoBehaviour
    {
        [SerializeField]
        private AdvEngine engine;

        
        public AdvEngine Engine
        {
            get
            {
                return engine ?? ( engine = GameObject.FindObjectOfType<AdvEngine>() );
            }
        }
        
        [SerializeField]
        private AdvScenarioPlayer player;
        public AdvScenarioPlayer ScenarioPlayer
        {
            get
            {
                return player ?? ( player = GameObject.FindObjectOfType<AdvScenarioPlayer>() );
            }
        }
        
        /// <summary>
        /// Public copies of the data last passed to Initialize.
        /// </summary>
        public AdvSettingDataManager settingDataManager;
        public AdvScenarioDataExported[] exportedScenarioDataTbl;

        public void InitializeFromAssetStreaming(string assetBundleFileName, string settingFileName, string scenarioFileName, string startScenarioFileName, string resourceUrl)
        {
            string assetBundleFilePath = Application.streamingAssetsPath + "/" + assetBundleFileName;
            byte[] assetBundleFile = File.ReadAllBytes(assetBundleFilePath);
            // CreateFromMemoryImmediate builds the bundle synchronously, so it can be used and
            // unloaded within this call.
            AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(assetBundleFile);
            
            InitializeFromAssetBundle(bundle, settingFileName, scenarioFileName, startScenarioFileName, resourceUrl);
            // Unload(false) releases the bundle but keeps the assets already loaded from it.
            bundle.Unload(false);
        }

        void InitializeFromAssetBundle(AssetBundle bundle, string settingFileName, string scenarioFileName, string startScenarioFileName, string resourceUrl)
        {
            // Each asset is loaded by name and cast. The start scenario goes into the table before
            // the scenario.
            AdvSettingDataManager setting = (AdvSettingDataManager)bundle.Load(settingFileName);
            AdvScenarioDataExported scenario = (AdvScenarioDataExported)bundle.Load(scenarioFileName);
            AdvScenarioDataExported startScenario = (AdvScenarioDataExported)bundle.Load(startScenarioFileName);
            List<AdvScenarioDataExported> scenarioData = new List<AdvScenarioDataExported>();
            scenarioData.Add(startScenario);
            scenarioData.Add(scenario);
            Initialize(setting, scenarioData.ToArray(), resourceUrl);
        }

        public void InitializeFromAssetStreamingEncrypted(string assetBundleFileName, string settingFileName, string scenarioFileName, string startScenarioFileName, string resourceUrl)
        {
            string assetBundleFilePath = Application.streamingAssetsPath + "/" + assetBundleFileName;
            byte[] assetBundleFile = File.ReadAllBytes(assetBundleFilePath);
          
            // Same as the plain path, except the file bytes are decoded into a bundle first.
            AssetBundle bundle = AssetBundleDecoder.DecodeOverEncryptedMultipleAssetBundle(assetBundleFile);

            InitializeFromAssetBundle(bundle, settingFileName, scenarioFileName, startScenarioFileName, resourceUrl);
            bundle.Unload(false);
        }
        
        /// <summary>
        /// シナリオデータをロードしてEngineを初期化
        /// </summary>
        /// <param name="settingDataManager">設定データが入ったマネージャ</param>
        /// <param name="exportedScenarioData">シナリオデータ</param>
        public void Initialize(AdvSettingDataManager settingDataManager, AdvScenarioDataExported exportedScenarioData, string resourceUrl)
        {
            // Wraps the single scenario in a one-element array.
            Initialize(settingDataManager, new AdvScenarioDataExported[]{exportedScenarioData}, resourceUrl);
        }

        /// <summary>
        /// シナリオデータをロードしてEngineを初期化
        /// </summary>
        /// <param name="settingDataManager">設定データが入ったマネージャ</param>
        /// <param name="exportedScenarioDataTbl">シナリオデータ</param>
        public void Initialize(AdvSettingDataManager settingDataManager, AdvScenarioDataExported[] exportedScenarioDataTbl, string resourceUrl)
        {
            this.settingDataManager = settingDataManager;
            this.exportedScenarioDataTbl = exportedScenarioDataTbl;
              
            // Engineが非Activeの場合、Startが呼ばれずに、初期化に失敗する事があるので、Activeにしている

            Engine.gameObject.SetActive(true);
            Engine.BootFromExportData(settingDataManager, exportedScenarioDataTbl, resourceUrl);

        }

        public void StartEngine(string startScenario)
        {
            StartCoroutine(CoPlayEngine(startScenario));
        }
        
        IEnumerator CoPlayEngine(string startScenario)
        {
            // 立ち絵(Layer)等は起動時に別途読み込みを行なっている。この処理が終了するまで待つ。
            while (Engine.IsWaitBootLoading)
            {
                yield return 0;
            }

            // 起動時処理を終了
            // Importのシナリオ開始
            if (string.IsNullOrEmpty(startScenario))
            {
                // A null or empty label starts from the engine's default start point.
                Engine.StartGame();
            }
            else
            {
                Engine.StartGame(startScenario);
            }

            // シナリオの読み込み終わるまで待つ
            while (ScenarioPlayer.IsWaitLoading)
            {
                // Keeps the coroutine running until the scenario player has finished loading.
                yield return 0;
            }
        }
    }
}
