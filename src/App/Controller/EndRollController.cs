/*
 * Plays the ending roll. It loads the ending photo assets into the LWF animation, retrying failed
 * loads, and when asked to move on it records the scene clear in the shared GameState and picks
 * the next scene. GameState comes from EndingRollDataTransfer at Start and is used by both steps.
 */
using UnityEngine;
using WeldaNex;
using App.Data;
using App.Model;
using App.Widget;

namespace App.Controller
{
    public class EndRollController : AppController<EndRollController>
    {
        public LWFSampleObject lwfObject;

        private GameState gameState;

        /// <summary>
        /// retryCount is decremented on each failure, and a retry is scheduled while it is still
        /// zero or more. As a result, the first five failures each schedule a retry and the sixth
        /// does not.
        /// </summary>
        private int retryCount = 5;

        private void Start()
        {
            EndingRollDataTransfer edt = EndingRollDataTransfer.Instance;
            gameState = edt.gameState;
            LoadImage();
        }

        private void LoadImage()
        {
            lwfObject.gameObject.SetActive(true);
            RenvavoAssetBundleLoader.Instance.LoadEndrollAssets((result) =>
            {
                Debug.Log("****** ErrorCode : " + result.errorCode);
                if (result.errorCode == AssetBundleLoader.ErrorCode.None)
                {
                    // Textures photo1 to photo8 from the bundle replace the matching Photo_photo
                    // slots in the LWF object; for example, photo3 goes to the path ending in
                    // Photo_photo3.
                    for (int i = 1; i <= 8; i++)
                    {
                        Texture2D photo = (Texture2D)result.GetAsset("photo" + i);
                        lwfObject.ChangeTexture(photo, "Ending/LWF/Ending/Photo_photo" + i);
                    }
                    Loading.Close();
                }
                else
                {
                    retryCount -= 1;
                    if (retryCount >= 0)
                    {
                        Debug.Log("LoadStoryImageThumb: Retrying...");
                        // Invoke calls LoadImage by name five seconds later, which re-activates
                        // the object and starts a new load.
                        Invoke("LoadImage", 5f);
                    }
                }
            }, gameState.CurrentStory.StoryInfo, gameObject);
        }

        public void GoToNextScene()
        {
            Debug.Log("GoToNextScene");
            
            EndingRollDataTransfer edt = EndingRollDataTransfer.Instance;
            int score = edt.score;
            // The last choice result and the score are stored and saved only when SetSceneCleared
            // reports true.
            bool sceneCleared = gameState.SetSceneCleared(score, false);
            if (sceneCleared)
            {
                gameState.LastChoiceResultString = edt.lastChoiceResultString;
                gameState.LastGotScore = score;
                gameState.Save();
            }

            // A scene with an unowned still goes to the still get scene. An already owned still is
            // marked as got, and the flow continues to the clear scene, as for a scene without a
            // still.
            if (gameState.CurrentScene.ContainStill)
            {
                if (gameState.CurrentScene.StillInfo.have_flag == AppModel.Bool.True)
                {
                    Debug.LogError("This still had already saved[id=" + gameState.CurrentScene.StillInfo.still_id + "]");
                    gameState.SetSceneStillGetCleared(true);
                }
                else
                {
                    Application.LoadLevel(AppConfig.StillGetSceneName);
                    return;
                }
            }
            Application.LoadLevel(AppConfig.ClearSceneName);
        }
    }
}
