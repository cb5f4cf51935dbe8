/*
 * Runs the first-launch introduction scenario. It picks Japanese or English setting and scenario
 * data by the session language, boots the engine through the custom starter, and starts at the
 * configured label. The scenario drives the rest through send-message commands. "ShowRegistration"
 * opens a name box; its input is trimmed and validated before a register API call. A successful
 * call stores the login result, writes the name into the session and the engine, and jumps to
 * "UserNameDecided". "FinishIntroduction" reads that stored login result to pick the next scene,
 * so registration has to complete first.
 */
namespace App.Controller
{
    using UnityEngine;
    using Utage;
    using App;
    using App.Model;
    using App.Data;
    using App.Widget;
    
    public class AdvIntroductionController : AppController<AdvIntroductionController>
    {
        [SerializeField]
        string rootResourceDir = "Introduction";
        [SerializeField]
        string startScenarioLabel = "Start";
        [SerializeField]
        private AdvSettingDataManager japaneseSettingDataManager;
        [SerializeField]
        private AdvScenarioDataExported japaneseExportedScenarioData;
        [SerializeField]
        private AdvSettingDataManager englishSettingDataManager;
        [SerializeField]
        private AdvScenarioDataExported englishExportedScenarioData;
        /// <summary>
        /// Optional object that is hidden when the introduction starts. Null is allowed.
        /// </summary>
        [SerializeField]
        private GameObject disableTarget;
        
        public AdvEngine Engine
        {
            get
            {
                return Controller<AdvController>.Instance.Engine;
            }
        }
        
        AdvEngineStarterCustom starter;
        AdvEngineStarterCustom Starter
        {
            get
            {
                return starter ?? ( starter = GameObject.FindObjectOfType<AdvEngineStarterCustom>() );
            }
        }
        
        AdvInputManager inputManager;
        AdvInputManager InputManager
        {
            get
            {
                return inputManager ?? ( inputManager = GameObject.FindObjectOfType<AdvInputManager>() );
            }
        }
        
        UserNameValidator validator;
        UserNameValidator Validator
        {
            get
            {
                return validator ?? ( validator = GameObject.FindObjectOfType<UserNameValidator>() );
            }
        }

        LoginResult loginResult;

        public void PlayStart()
        {
            StartIntroduction();
        }

        void StartIntroduction()
        {
            Debug.Log("StartIntroduction");
            if (disableTarget != null)
            {
                disableTarget.SetActive(false);
            }
            // Initialize has to run before StartEngine. It boots the engine from the chosen data,
            // and StartEngine's coroutine waits for that boot before playing.
            Starter.Initialize(GetSettingData(), GetScenarioData(), rootResourceDir);
            Starter.StartEngine(startScenarioLabel);
        }

        AdvSettingDataManager GetSettingData()
        {
            // Any language other than English falls back to the Japanese data; GetScenarioData
            // follows the same rule.
            if (Session.CurrentLanguage == Language.English)
            {
                return englishSettingDataManager;
            }
            else
            {
                return japaneseSettingDataManager;
            }
        }

        AdvScenarioDataExported GetScenarioData()
        {
            if (Session.CurrentLanguage == Language.English)
            {
                return englishExportedScenarioData;
            }
            else
            {
                return japaneseExportedScenarioData;
            }
        }

        /// <summary>
        /// Handles the scenario's send-message commands by name. Names other than the two listed
        /// are ignored.
        /// </summary>
        void OnDoCommand(AdvCommandSendMessage command)
        {
            switch (command.Name)
            {
            case "ShowRegistration":
                OnShowRegistration();
                break;
            case "FinishIntroduction":
                OnFinishIntroduction();
                break;
            default:
                break;
            }
        }

        void OnShowRegistration()
        {
            RegistrationBox.Instance.Show(userName =>
            {
                Debug.Log("FirstName=" + userName.FirstName + " LastName=" + userName.LastName);
                try
                {
                    // Trimming runs before validation, so surrounding spaces alone don't cause a
                    // rejection. A ValidationException shows an interruption error and returns
                    // without registering or closing the box.
                    userName.Trim();
                    Validator.Validate(userName);
                }
                catch (ValidationException e)
                {
                    MessageBox.ShowError(e.Message, ErrorHandleType.Interruption, null);
                    return;
                }
                Register(userName);
            });
        }

        void Register(UserName userName)
        {
            var api = RenvavoAPI.Instance;
            api.Register(resp => {
                if (ValidateResponse(resp))
                {
                    // Kept in a field because OnFinishIntroduction later reads its login day
                    // count.
                    loginResult = (LoginResult)resp;
                    Session.Register(userName, loginResult.login_message);
                    Controller<AdvController>.Instance.SetUserNameToEngine(userName);
                    Engine.JumpScenario("UserNameDecided");

                    // The registration box closes only on a valid response, so a failed response
                    // leaves it open.
                    RegistrationBox.Instance.Close();
                }
                // The loading overlay closes whether or not the response was valid.
                Loading.Close();
            }, Session.CurrentLanguage, Session.DeviceToken, true);
        }

        void OnFinishIntroduction()
        {
            // The login day count from registration decides between the daily panel scene and the
            // top scene.
            if (Session.CheckDailyPanelOpenable(loginResult.login_day_count))
            {
                Application.LoadLevel(AppConfig.DailyPanelSceneName);
            }
            else
            {
                Application.LoadLevel(AppConfig.TopSceneName);
            }
        }
    }
}
