/*
 * Swaps the sprite of a UI Image or a SpriteRenderer to match the current theme. The abstract
 * ThemeChanger applies GameSetting's CurrentTheme each time the component is enabled and
 * subscribes to OnThemeChanged, and removes the subscription when disabled. The subclasses only
 * choose which of four sprites, set in the Inspector, to show. A theme value outside the four
 * cases leaves the sprite as it was.
 */
using RelaxingMusic.Models;
using RelaxingMusic.Utils.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace RelaxingMusic.Utils.Theme
{
    [RequireComponent(typeof(Image))]
    public class ImageChanger : ThemeChanger
    {
        public Sprite Pink;
        public Sprite Dark;
        public Sprite Green;
        public Sprite White;

        public override void UpdateTheme(ThemeModel.Theme value)
        {
            // Looked up on every call; RequireComponent ensures the Image is present.
            Image image = GetComponent<Image>();

            switch (value)
            {
                case ThemeModel.Theme.Pink:
                    {
                        image.sprite = Pink;
                    }
                    break;
                case ThemeModel.Theme.Dark:
                    {
                        image.sprite = Dark;
                    }
                    break;
                case ThemeModel.Theme.Green:
                    {
                        image.sprite = Green;
                    }
                    break;
                case ThemeModel.Theme.White:
                    {
                        image.sprite = White;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    [RequireComponent(typeof(SpriteRenderer))]
    public class SpriteChanger : ThemeChanger
    {
        public Sprite Pink;
        public Sprite Dark;
        public Sprite Green;
        public Sprite White;

        public override void UpdateTheme(ThemeModel.Theme value)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

            switch (value)
            {
                case ThemeModel.Theme.Pink:
                    {
                        spriteRenderer.sprite = Pink;
                    }
                    break;
                case ThemeModel.Theme.Dark:
                    {
                        spriteRenderer.sprite = Dark;
                    }
                    break;
                case ThemeModel.Theme.Green:
                    {
                        spriteRenderer.sprite = Green;
                    }
                    break;
                case ThemeModel.Theme.White:
                    {
                        spriteRenderer.sprite = White;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    public abstract class ThemeChanger : MonoBehaviour
    {
        #region Private Fields

        private ThemeModel.Theme currentTheme;
        /// <summary>
        /// Starts true so the first OnThemeChanged call after this object is created is applied
        /// even if it matches currentTheme; it is never set back, so later enables get no forced
        /// pass.
        /// </summary>
        private bool firstUpdate = true;

        #endregion

        private void OnEnable()
        {
            // The theme event fires only when the setting is assigned, so the current theme is
            // applied, and remembered, on every enable.
            UpdateTheme(GameSetting.Instance.CurrentTheme);
            currentTheme = GameSetting.Instance.CurrentTheme;

            // Subscribed after the theme has been applied, so the initial value is drawn here
            // rather than through CheckUpdate; OnDisable removes the handler, so enable and
            // disable must stay paired to avoid a second subscription.
            GameSetting.Instance.OnThemeChanged += CheckUpdate;
        }

        /// <summary>
        /// The setter fires even for an unchanged theme, so repeated values are skipped here.
        /// firstUpdate forces the first event through.
        /// </summary>
        private void CheckUpdate(ThemeModel.Theme value)
        {
            if (currentTheme != value || firstUpdate)
            {
                UpdateTheme(value);
                firstUpdate = false;
            }

            // Stored even when the update was skipped, so the next comparison uses the latest
            // value. For example, Dark followed by Dark again updates only once, unless the first
            // call is forced.
            currentTheme = value;
        }

        private void OnDisable()
        {
            // Instance returns null after any GameSetting has been destroyed, which can happen
            // before this runs; the check avoids using -= through a null reference.
            if (GameSetting.Instance != null)
            {
                GameSetting.Instance.OnThemeChanged -= CheckUpdate;
            }
        }

        #region Abstract Methods

        /// <summary>
        /// Each subclass sets its renderer's sprite for the given theme; this is called from
        /// OnEnable and from CheckUpdate.
        /// </summary>
        public abstract void UpdateTheme(ThemeModel.Theme value);

        #endregion
    }
}
