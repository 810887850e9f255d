namespace RelaxingMusic.Models
{
    using UnityEngine;

    /// <summary>
    /// Zawiera źródło którym jest Background.
    /// </summary>
    public class BackgroundDataSource : MonoBehaviour
    {
        /// <summary>
        /// BackgroundModel shows firstSprite, then secondSprite, and then loads the next prefab.
        /// </summary>
        public Sprite firstSprite = null;
        public Sprite secondSprite = null;
    }
}
