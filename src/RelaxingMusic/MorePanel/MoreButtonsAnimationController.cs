/*
 * Wraps MoreButtonAnimation with a two-state guard, so move-right plays only from the centered
 * state. Hide always plays and resets the state to centered. Show delays the show animation by 0.3
 * seconds through Invoke and leaves the state unchanged.
 */
using UnityEngine;

namespace RelaxingMusic.MorePanel
{
    public class MoreButtonsAnimationController : MonoBehaviour
    {
        public enum State { OnCenter, OnRight }
        /// <summary>
        /// Must match the private method name exactly, because Invoke looks the method up by this
        /// string.
        /// </summary>
        private const string PLAY_SHOW_ANIMATION_METHOD_NAME = "playShowAnimation";
        private State state;
        private MoreButtonAnimation mButtonAnimation;
        public MoreButtonAnimation MButtonAnimation
        {
            get
            {
                if (mButtonAnimation == null)
                {
                    // Fetched from the same GameObject on first use and then cached.
                    mButtonAnimation = GetComponent<MoreButtonAnimation>();
                }
                return mButtonAnimation;
            }
        }

        private void Awake()
        {
            state = State.OnCenter;
        }

        public void MoveToRight(bool immediately = false)
        {
            if (state == State.OnCenter)
            {
                MButtonAnimation.PlayMoveToRightAnimation();
                state = State.OnRight;
            }
        }

        public void Show()
        {
            Invoke(PLAY_SHOW_ANIMATION_METHOD_NAME, 0.3f);
        }

        public void Hide()
        {
            playHideAnimation();
        }

        private void playShowAnimation()
        {
            MButtonAnimation.PlayShowAnimation();
        }

        private void playHideAnimation()
        {
            MButtonAnimation.PlayHideAnimation();
            state = State.OnCenter;
        }
    }
}
