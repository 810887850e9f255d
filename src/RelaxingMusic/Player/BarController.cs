/*
 * Drives a circular progress display in which a filled foreground image and a rotated pointer show
 * how much of a track has played. Setup takes the current time and the track length in
 * milliseconds, converts them to seconds and draws the starting fraction. Play then runs a
 * coroutine that advances the seconds counter by the frame time each frame until it reaches the
 * length. Every change to that counter goes through CurrentPositionInSecond, which raises
 * OnTimeChanged.
 */
namespace RelaxingMusic.Player
{
    using UnityEngine;
    using System.Collections;
    using UnityEngine.UI;

    public class BarController : MonoBehaviour
    {
        public delegate void OnCurrentPositionChange(float value);

        /// <summary>
        /// This must match the coroutine method's name, because Play and Pause start and stop the
        /// coroutine by this string.
        /// </summary>
        private const string PROGRESS_BAR_COROUTINE_NAME = "progressBarCoroutine";
        public OnCurrentPositionChange OnTimeChanged;
        private float percent;
        private Image foreground;
        private Image background;
        private RectTransform pointer;
        private Vector3 originalRotation;

        private float duration;
        private float currentPosition;
        private float durationInSeconds;
        private float currentPositionInSecond;

        public float Percent
        {
            get
            {
                return percent;
            }

            set
            {
                // The pointer's z angle falls from 360 as the fraction grows, so 0.25 gives 270
                // degrees and 1 gives 0.
                percent = value;
                Foreground.fillAmount = percent;
                Vector3 Euler = OriginalRotation;
                Euler.z = 360 * (1 - percent);
                Pointer.eulerAngles = Euler;
            }
        }

        public Image Foreground
        {
            get
            {
                if (foreground == null)
                {
                    // The child is looked up by name on the first call and cached after that.
                    foreground = transform.FindChild("Foreground").GetComponent<Image>();
                }
                return foreground;
            }
        }

        public Image Background
        {
            get
            {
                if (background == null)
                {
                    background = transform.FindChild("Background").GetComponent<Image>();
                }
                return background;
            }
        }

        public RectTransform Pointer
        {
            get
            {
                if (pointer == null)
                {
                    pointer = transform.FindChild("Pointer").GetComponent<RectTransform>();
                }
                return pointer;
            }
        }

        public Vector3 OriginalRotation
        {
            get
            {
                return originalRotation;
            }
        }

        public float Duration
        {
            get
            {
                return duration;
            }
        }

        public float CurrentPosition
        {
            get
            {
                return currentPosition;
            }
        }

        public float CurrentPositionInSecond
        {
            get
            {
                return currentPositionInSecond;
            }

            set
            {
                // Every assignment raises OnTimeChanged with the new value, including each
                // coroutine frame and the reset in Stop.
                currentPositionInSecond = value;
                if (OnTimeChanged != null)
                    OnTimeChanged(currentPositionInSecond);
            }
        }

        void Start()
        {

        }

        public void Setup(float currentTime, float duration)
        {
            currentPosition = currentTime;
            this.duration = duration;
            // For example, 30000 and 120000 give a Percent of 0.25, a length of 120 seconds and a
            // position of 30 seconds. A duration of 0 yields NaN or infinity.
            Percent = currentTime / duration;
            durationInSeconds = this.duration / 1000;
            CurrentPositionInSecond = currentPosition / 1000;
        }

        public void Play()
        {
            // Stopping first keeps only one instance running, so repeated Play calls do not
            // advance time twice per frame.
            StopCoroutine(PROGRESS_BAR_COROUTINE_NAME);
            StartCoroutine(PROGRESS_BAR_COROUTINE_NAME);
        }

        public void Pause()
        {
            // The seconds counter is kept, so a later Play resumes from the same point.
            StopCoroutine(PROGRESS_BAR_COROUTINE_NAME);
        }

        public void Stop()
        {
            StopCoroutine(PROGRESS_BAR_COROUTINE_NAME);
            // The assignments run right to left, so OnTimeChanged fires with 0 and the bar redraws
            // empty before the other fields are zeroed.
            durationInSeconds = duration = currentPosition = Percent = CurrentPositionInSecond = 0;
        }

        IEnumerator testCoroutine()
        {
            while (currentPosition < duration)
            {
                Percent = currentPosition / duration;
                currentPosition += 0.001f;
                yield return new WaitForEndOfFrame();
            }
        }

        IEnumerator progressBarCoroutine()
        {
            while (currentPositionInSecond < durationInSeconds)
            {
                // Percent uses the position from before this frame's advance, and the loop ends
                // once the counter reaches the length.
                Percent = CurrentPositionInSecond / durationInSeconds;
                CurrentPositionInSecond += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
