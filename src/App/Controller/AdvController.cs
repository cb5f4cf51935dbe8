/*
 * Gives the ADV scene one access point to the engine, the input manager and the selection UI. Each
 * is taken from the inspector or else found once in the scene and cached. At start it runs either
 * the story flow or the introduction flow, depending on whether a session exists, and disables the
 * other controller. It also pushes the player's name and the session volumes into the engine.
 */
namespace App.Controller
{
    using UnityEngine;
    using Utage;
    using App;
    using App.Model;
    
    public class AdvController : AppController<AdvController>
    {
        [SerializeField]
        private AdvEngine engine;
        public AdvEngine Engine
        {
            get
            {
                // The result of the first scene search is cached in the field. If nothing is
                // found, the field stays null and the search runs again on the next read.
                return engine ?? ( engine = GameObject.FindObjectOfType<AdvEngine>() );
            }
        }
        
        [SerializeField]
        private AdvInputManager inputManager;
        public AdvInputManager InputManager
        {
            get
            {
                return inputManager ?? ( inputManager = GameObject.FindObjectOfType<AdvInputManager>() );
            }
        }

        [SerializeField]
        private AdvUiSelectionManager uiSelectionManager;
        public AdvUiSelectionManager UiSelectionManager
        {
            get
            {
                return uiSelectionManager ?? ( uiSelectionManager = GameObject.FindObjectOfType<AdvUiSelectionManager>() );
            }
        }

        void Start()
        {
            // Only one flow runs. Disabling the other controller stops its Update and LateUpdate
            // callbacks, so AdvStoryController's per-frame GUI handling does not run during the
            // introduction.
            if (Session.Exists)
            {
                Controller<AdvStoryController>.Instance.PlayStart();
                Controller<AdvIntroductionController>.Instance.enabled = false;
            }
            else
            {
                Controller<AdvIntroductionController>.Instance.PlayStart();
                Controller<AdvStoryController>.Instance.enabled = false;
            }
        }

        public void SetUserNameToEngine(UserName userName)
        {
            // Writes the name into the scenario parameters that the scenario text can read.
            Engine.Param.TrySetParameter("HeroineFirstName", userName.FirstName);
            Engine.Param.TrySetParameter("HeroineLastName", userName.LastName);
        }

        public void UpdateAdvVolumeSetting()
        {
            AdvConfig config = Engine.Config;
            // Volumes come from Session. AdvStoryController calls this right after starting the
            // engine.
            config.BgmVolume = Session.BgmVolume;
            config.SeVolume = Session.SeVolume;
        }
    }
}
