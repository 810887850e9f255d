// Stand-in for the TouchScript plug-in's CameraLayer2D: a plain replacement so the app's code runs outside Unity.
using UnityEngine;

namespace TouchScript.Layers
{
    /// <summary>
    /// Sits on a camera and finds the object under a screen point: the front-most (smallest world z)
    /// active object with an enabled BoxCollider2D holding the point; on a tie the later one in the scene.
    /// </summary>
    public class CameraLayer2D : MonoBehaviour
    {
        internal GameObject Hit(Vector2 screen)
        {
            Camera camera = GetComponent<Camera>();
            if (camera == null)
            {
                return null;
            }
            Vector2 point = camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
            GameObject best = null;
            float bestZ = 0f;
            foreach (GameObject candidate in Host.SceneObjects)
            {
                if (candidate == null || !candidate.activeInHierarchy)
                {
                    continue;
                }
                foreach (BoxCollider2D collider in candidate.GetComponents<BoxCollider2D>())
                {
                    if (collider.enabled && collider.OverlapPoint(point))
                    {
                        float z = candidate.transform.position.z;
                        if (best == null || z <= bestZ)
                        {
                            best = candidate;
                            bestZ = z;
                        }
                        break;
                    }
                }
            }
            return best;
        }
    }
}
