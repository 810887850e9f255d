/*
 * Duration constants for animations: seven step times of 0.1 each, and a whole move-to-right time
 * of 0.5, which equals the five move-to-right steps added up.
 */
namespace RelaxingMusic.MorePanel.Animations
{
    using UnityEngine;

    public class AnimationsTime : MonoBehaviour
    {
        public const float SHOW_ANIMATION_TO_FIRST_X_POSITION = 0.1f;
        public const float SHOW_ANIMATION_TO_SECOND_X_POSITION = 0.1f;

        public const float MOVE_TO_RIGHT_FIRST = 0.1f;
        public const float MOVE_TO_RIGHT_SECOND = 0.1f;
        public const float MOVE_TO_RIGHT_THIRD = 0.1f;
        public const float MOVE_TO_RIGHT_FOURTH = 0.1f;
        public const float MOVE_TO_RIGHT_FIFTH = 0.1f;

        public const float WHOLE_MOVE_TO_RIGHT_TIME = 0.5f;
    }
}
