/*
 * Lazily created singleton that sets up TouchScript input: the first read of Instance loads the
 * prefab, adds touch input components, and keeps it across scene loads.
 */
using TouchScript;
using TouchScript.Layers;
using TouchScript.InputSources;
using UnityEngine;
using TouchScript.Gestures;

namespace Torvotor.GUI {
	public class GUIManager : MonoBehaviour {
		private const string PREFAB_PATH = "Prefabs/GUIManager";
		private const string GAME_OBJECT_NAME = "GUIManager";
		private static GUIManager instance;
		/// <summary>
		/// Gets the singleton instance of this object.
		/// </summary>
		public static GUIManager Instance {
			get {
				// ReferenceEquals skips Unity's overloaded null check, so only a never-set field
				// triggers creation.
				if (object.ReferenceEquals(instance, null)) {
					instance = Instantiate(Resources.Load<GUIManager>(PREFAB_PATH));
					instance.name = GAME_OBJECT_NAME;

					Camera.main.gameObject.AddComponent<CameraLayer2D>();
					instance.gameObject.AddComponent<TouchManager>();
					instance.gameObject.AddComponent<StandardInput>();
					DontDestroyOnLoad(instance);
				}
				
				return instance;
			}
		}

		public void OnLevelWasLoaded(int level) {
			// A newly loaded scene's main camera may lack the 2D layer, so it is added when
			// missing.
			if(!Camera.main.gameObject.GetComponent<CameraLayer2D>()) {
				Camera.main.gameObject.AddComponent<CameraLayer2D>();
			}
		}
	}
}
