/*
 * Shows and hides the player through the SpritesImagesSH base and adds its own steps. An automatic
 * hide is refused while IsPlayerAlwaysVisible is on. The pointer's particle system is switched off
 * before hiding and back on before showing. Every 2D collider under the object is disabled once
 * hidden and enabled once shown, so a hidden player's colliders do not react.
 */
using RelaxingMusic.Utils.ShowHide.Base;
using RelaxingMusic.Utils.Settings;
using UnityEngine;

namespace RelaxingMusic.Utils.ShowHide
{
    /// <summary>
    /// Класс показа/скрытия игрока
    /// </summary>
    public class PlayerSH : SpritesImagesSH
    {
        /// <summary>
        /// A hide with autoHide false always passes; with autoHide true it passes only while the
        /// setting is off.
        /// </summary>
        protected override bool checkHideCondition(bool autoHide)
        {
            if (autoHide && GameSetting.Instance.IsPlayerAlwaysVisible)
                return false;

            return true;
        }

        protected override void beforeHide()
        {
            base.beforeHide();
            transform.FindChild("Canvas/Pointer/icon/ParticleSystem").gameObject.SetActive(false);
        }

        protected override void beforeShow()
        {
            base.beforeShow();
            transform.FindChild("Canvas/Pointer/icon/ParticleSystem").gameObject.SetActive(true);
        }

        protected override void afterHide()
        {
            base.afterHide();
            foreach (var item in GetComponentsInChildren<Collider2D>())
            {
                item.enabled = false;
            }
        }

        protected override void afterShow()
        {
            base.afterShow();
            foreach (var item in GetComponentsInChildren<Collider2D>())
            {
                item.enabled = true;
            }
        }
    }
}
