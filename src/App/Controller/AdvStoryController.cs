/*
 * Plays the main story for a returning player. PlayStart shows the loading overlay and chains two
 * API calls, story info and then scenario stills, into a GameState. It then loads ADV data either
 * from the serialized local table or for the current story. When that load succeeds, it boots the
 * engine with the current scene's start and scenario assets and resource URL. Every frame it
 * mirrors engine loading onto the overlay and, on page changes, applies the scenario's NameOff and
 * GUIOff flags to the name box, message box and menu. Scenario commands end the scene and route to
 * the ending roll, still-get, clear or a named scene, saving progress when a scene is newly
 * cleared.
 */
namespace App.Controller
{
    using UnityEngine;
    using System.Collections;
    using Utage;
    using App.Model;
    using App.Data;
    using App.Widget;
    using System.Collections.Generic;
    
    public class AdvStoryController : AppController<AdvStoryController>
    {
        public enum ScenarioLoadType
        {
            Local,
            Server
        }
        /// <summary>
        /// Local hands AdvData the inspector's setting and scenario table. Server loads the current
        /// story's data through AdvData.
        /// </summary>
        [SerializeField] ScenarioLoadType scenarioLoadType = ScenarioLoadType.Local;

        public enum ResourceLoadType
        {
            Dropbox,
            Server
        }
        /// <summary>
        /// Chooses the scene's TestResourceUrl (Dropbox) or ResourceUrl (Server) as the engine's
        /// resource root.
        /// </summary>
        [SerializeField] ResourceLoadType resourceLoadType = ResourceLoadType.Server;

        public AdvEngine Engine
        {
            get
            {
                return Controller<AdvController>.Instance.Engine;
            }
        }
        
        AdvEngineStarterCustom starter;
        public AdvEngineStarterCustom Starter
        {
            get
            {
                return starter ?? ( starter = GameObject.FindObjectOfType<AdvEngineStarterCustom>() );
            }
        }

        [SerializeField]
        private AdvSettingDataManager settingDataManager;
        [SerializeField]
        private List<AdvScenarioDataExported> exportedScenarioDataTbl;
        /// <summary>
        /// The name, message and menu objects are toggled together by EnableGui and LateUpdate
        /// according to the scenario flags.
        /// </summary>
        [SerializeField]
        private GameObject nameBox;
        [SerializeField]
        private GameObject nameText;
        [SerializeField]
        private GameObject messageBox;
        [SerializeField]
        private GameObject messageText;
        [SerializeField]
        private GameObject menuRoot;
        /// <summary>
        /// Utage's own message box. While it is active, engine loading does not show the overlay.
        /// </summary>
        [SerializeField]
        private GameObject utageMessageBox;
        
        private User userInfo;
        private GameState gameState;

        private void Start()
        {
            // Starts with name, message and menu hidden until LateUpdate sees the first page
            // change.
            EnableGui(false);
        }

        public void PlayStart()
        {
            Loading.Show();
            StartStory();
        }

        void StartStory()
        {
            var api = RenvavoAPI.Instance;
            // The two requests run in sequence. A failed check stops the chain, and reporting the
            // failure is left to ValidateResponseWhileStartup.
            api.GetStoryInfoList(resp1 => {
                if (ValidateResponseWhileStartup(resp1))
                {
                    StoryInfoList storyInfoList = (StoryInfoList)resp1;
                    api.GetScenarioStillList(resp2 => {
                        if (ValidateResponseWhileStartup(resp2))
                        {
                            ScenarioStillList scenarioStillList = (ScenarioStillList)resp2;
                            // GameState combines both lists. A null current scene means there is
                            // nothing to play and is treated as fatal.
                            gameState = GameState.Load(storyInfoList, scenarioStillList);
                            SceneState currentScene = gameState.CurrentScene;
                            if (currentScene == null)
                            {
                                MessageBox.ShowError(Localization.Get("failed_to_get_data"), ErrorHandleType.Fatal, null);
                                return;
                            }
                            // Local mode ignores the current story. Server mode passes the current
                            // story, which AdvData.Load fetches from streaming assets or the
                            // server depending on AppConfig.
                            if (scenarioLoadType == ScenarioLoadType.Local)
                            {
                                AdvData.Instance.Load(
                                    settingDataManager, exportedScenarioDataTbl.ToArray(),
                                    LoadAdvDataCallback);
                            }
                            else
                            {
                                StoryState storyState = gameState.CurrentStory;
                                AdvData.Instance.Load(storyState, LoadAdvDataCallback);
                            }
                        }
                    }, true, true);
                }
            }, true, true);
        }

        /// <summary>
        /// Both AdvData load paths end here. Only a valid result boots the engine.
        /// </summary>
        void LoadAdvDataCallback(AsyncResult result)
        {
            if (ValidateResponseWhileStartup(result))
            {
                StartEngine();
            }
        }

        void StartEngine()
        {
            // Every lookup below is fatal when missing. The checks all run before any field
            // changes, so a failure leaves the setting and table as they were.
            SceneState currentScene = gameState.CurrentScene;
            if (currentScene == null)
            {
                MessageBox.ShowError("No Current Scene", ErrorHandleType.Fatal, null);
                return;
            }

            AdvSettingDataManager setting = AdvData.Instance.GetSetting();
            if (setting == null)
            {
                MessageBox.ShowError("No Setting Data", ErrorHandleType.Fatal, null);
                return;
            }

            // Both scenarios are looked up by asset name in AdvData's table: the story's start
            // scenario and the current chapter's scenario.
            AdvScenarioDataExported startingScenarioData = AdvData.Instance.GetScenario(currentScene.StartScenarioAssetName);
            if (startingScenarioData == null)
            {
                MessageBox.ShowError("No Starting Scenario Data: " + currentScene.Story.Id, ErrorHandleType.Fatal, null);
                return;
            }

            AdvScenarioDataExported scenarioData = AdvData.Instance.GetScenario(currentScene.ScenarioAssetName);
            if (scenarioData == null)
            {
                MessageBox.ShowError("No Scenario Data: " + currentScene.Story.Id + ":" + currentScene.Chapter.Id, ErrorHandleType.Fatal, null);
                return;
            }

            // Replaces the serialized setting and table with the loaded data, start scenario first
            // and chapter scenario second. In Local mode the inspector list is cut down to these
            // two entries.
            exportedScenarioDataTbl.Clear();
            settingDataManager = setting;
            exportedScenarioDataTbl.Add(startingScenarioData);
            exportedScenarioDataTbl.Add(scenarioData);

            string resourceUrl = string.Empty;
            if (resourceLoadType == ResourceLoadType.Dropbox)
            {
                resourceUrl = currentScene.TestResourceUrl;
            }
            else
            {
                resourceUrl = currentScene.ResourceUrl;
            }
            Debug.Log("Resource URL=" + resourceUrl);
            // Boots the engine from the data and URL. StartEngine then waits for boot loading
            // before starting at the scene's label.
            Starter.Initialize(settingDataManager, exportedScenarioDataTbl.ToArray(), resourceUrl);
            Starter.StartEngine(currentScene.ScenarioLabel);

            // The player's name and volumes go into the engine parameters and config after
            // booting. The overlay opened by PlayStart closes here.
            Controller<AdvController>.Instance.SetUserNameToEngine(Session.UserName);
            Controller<AdvController>.Instance.UpdateAdvVolumeSetting();
            Loading.Close();
        }

        /// <summary>
        /// Waits frame by frame until boot loading ends, then starts at the given label, or at the
        /// default start when the label is null or empty, and closes the overlay.
        /// </summary>
        IEnumerator CoPlayEngine(string startScenario)
        {
            while (Engine.IsWaitBootLoading)
            {
                yield return 0;
            }
            if (string.IsNullOrEmpty(startScenario))
            {
                Engine.StartGame();
            }
            else
            {
                Engine.StartGame(startScenario);
            }
            Loading.Close();
        }

        /// <summary>
        /// Runs every frame. The loading overlay follows the engine's loading state but stays
        /// closed while the engine's message box is active; an overlay shown before the engine
        /// loads is left to StartEngine. Name and GUI visibility are re-evaluated only when the
        /// page number changes.
        /// </summary>
        void LateUpdate()
        {
            if (Engine.IsLoading && !utageMessageBox.activeSelf)
            {
                Loading.Show();
                engineLoadingShown = true;
            }
            else if (engineLoadingShown)
            {
                Loading.Close();
                engineLoadingShown = false;
            }

            int pageNum = Engine.Page.PageNo;
            if (pageNum != beforePageNumber)
            {
                // Example: on a change from page 3 to page 4 with NameOff true and GUIOff false,
                // the name is hidden first. EnableGui(true) then shows message and menu and keeps
                // the name hidden, because it reads NameOff again.
                if (GetNameOffFlag())
                {
                    SetNameActive(false);
                }
                else
                {
                    SetNameActive(true);
                }
                bool enableGui = GetGUIOffFlag() == false;
                EnableGui(enableGui);
                // Recording the page makes the flags apply once per page. beforePageNumber starts
                // at 0, so a first page numbered 0 does not count as a change.
                beforePageNumber = pageNum;
            }
        }

        int beforePageNumber;
        bool engineLoadingShown;

        void EnableGui(bool enabled)
        {
            // The name is shown only when the GUI is enabled and NameOff is not set.
            SetNameActive(enabled && !GetNameOffFlag());
            SetMessageActive(enabled);
            SetMenuActive(enabled);
        }

        void SetNameActive(bool active)
        {
            nameBox.SetActive(active);
            nameText.SetActive(active);
        }

        void SetMessageActive(bool active)
        {
            messageBox.SetActive(active);
            messageText.SetActive(active);
        }

        void SetMenuActive(bool active)
        {
            menuRoot.SetActive(active);
        }

        int GetScore()
        {
            // Score is read with a direct cast to int, and Choice below with a cast to string.
            return (int)Engine.Param.GetValue("Score").Parameter;
        }

        string GetLastChoiceResult()
        {
            return (string)Engine.Param.GetValue("Choice").Parameter;
        }

        bool GetNameOffFlag()
        {
            AdvParamSettingData paramSetting = null;
            // A missing NameOff logs a warning and counts as false, so the name stays visible.
            Engine.Param.TryGetValue("NameOff", out paramSetting);
            if (paramSetting != null)
            {
                return (bool)paramSetting.Parameter;
            }
            else
            {
                Debug.LogWarning("NotFound AdvParam[NameOff]");
                return false;
            }
        }

        bool GetGUIOffFlag()
        {
            AdvParamSettingData paramSetting = null;
            // A missing GUIOff logs a warning and counts as false, so the GUI stays enabled.
            Engine.Param.TryGetValue("GUIOff", out paramSetting);
            if (paramSetting != null)
            {
                return (bool)paramSetting.Parameter;
            }
            else
            {
                Debug.LogWarning("NotFound AdvParam[GUIOff]");
                return false;
            }
        }

        void OnDoCommand(AdvCommandSendMessage command)
        {
            switch (command.Name)
            {
            case "LoadScene":
                // The target scene name comes from the command's Arg2.
                LoadScene(command.Arg2);
                break;
            case "GoToClearScene":
                OnGoToClearScene();
                break;
            default:
                break;
            }
        }

        void OnGoToClearScene()
        {
            // The score is read first because both branches below use it.
            int score = GetScore();
            // The last ending skips the clear bookkeeping. Game state, score and last choice go to
            // the ending roll through EndingRollDataTransfer, and the scenario ends before the
            // scene transfer.
            if (gameState.CurrentScene.IsPlayingLastEndingScene)
            {
                EndingRollDataTransfer transfer = EndingRollDataTransfer.Instance;
                transfer.gameState = gameState;
                transfer.score = score;
                transfer.lastChoiceResultString = GetLastChoiceResult();
                Engine.EndScenario();
                transfer.TransferScene(AppConfig.EndrollSceneName);
                return;
            }

            // Progress is saved only when SetSceneCleared returns true. The last choice and score
            // are recorded before Save.
            if (gameState.SetSceneCleared(score, false))
            {
                gameState.LastChoiceResultString = GetLastChoiceResult();
                gameState.LastGotScore = score;
                gameState.Save();
            }

            // A scene with a still goes to the still-get scene unless the still is already owned.
            // In that case it marks the still step cleared and continues to the clear scene.
            if (gameState.CurrentScene.ContainStill)
            {
                if (gameState.CurrentScene.StillInfo.have_flag == AppModel.Bool.True)
                {
                    Debug.LogWarning("This still had already saved[id=" + gameState.CurrentScene.StillInfo.still_id + "]");
                    gameState.SetSceneStillGetCleared(true);
                }
                else
                {
                    LoadScene(AppConfig.StillGetSceneName);
                    return;
                }
            }
            LoadScene(AppConfig.ClearSceneName);
        }

        void LoadScene(string sceneName)
        {
            // Ends the running scenario before the level load.
            Engine.EndScenario();
            Application.LoadLevel(sceneName);
        }
    }
}
