// Stand-in for the TouchScript plug-in's StandardInput: a plain replacement so the app's code runs outside Unity.
using UnityEngine;

namespace TouchScript.InputSources
{
    /// <summary>
    /// Reads the mouse of Input every frame and hands it to the TouchManager as one touch.
    /// </summary>
    public class StandardInput : MonoBehaviour
    {
        private void Update()
        {
            TouchManager manager = TouchManager.Instance;
            if (manager == null)
            {
                return;
            }
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                manager.TouchBegan(position);
            }
            else
            {
                manager.TouchMoved(position);
            }
            if (Input.GetMouseButtonUp(0))
            {
                manager.TouchEnded(position);
            }
        }
    }
}
