using UnityEngine;

namespace App.Data
{
	/// <summary>
	/// Hands data from one scene to the next. The one instance lives on its own GameObject that
	/// survives level loads, so fields set before TransferScene are read in the new scene and are
	/// still there after a return or a reload.
	/// </summary>
	public class SceneDataTransfer<T> : MonoBehaviour where T : SceneDataTransfer<T>
	{
		private static T instance;

		/// <summary>
		/// The scene that made the data or last handed it over.
		/// </summary>
		private string parentSceneName;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
					instance.parentSceneName = Application.loadedLevelName;
				}
				return instance;
			}
		}

		/// <summary>
		/// True in the scene that made or handed over the data, so false only in a scene reached
		/// through TransferScene.
		/// </summary>
		public bool IsOwnerScene
		{
			get { return parentSceneName == Application.loadedLevelName; }
		}

		public void TransferScene(string sceneName)
		{
			parentSceneName = Application.loadedLevelName;
			Application.LoadLevel(sceneName);
		}

		public void BackToParentScene()
		{
			Application.LoadLevel(parentSceneName);
		}
	}
}
