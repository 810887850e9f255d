/*
 * Plays a ghost blink. Once enabled, a coroutine waits a random 2 to 4 seconds, then with even
 * odds either steps through the sprite list once at 0.3 s per frame or twice at 0.1 s per frame,
 * and repeats forever. Start also sets the playback speed of the GhostAnimation clip on the same
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RelaxingMusic.Utils
{
    /// <summary>
    /// Класс для анимации призрака.
    /// </summary>
    public class SpriteAnimation : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Название корутины, которая проигрывает анимацию.
        /// </summary>
        private const string COROUTINE_NAME = "Animate";

        /// <summary>
        /// Период воспроизведения анимации в секундах.
        /// </summary>
        private const float TIME = 2f;

        /// <summary>
        /// Должна ли анимация начинаться при загрузке объекта.
        /// </summary>
        public bool PlayOnStart;

        public List<Sprite> sprites;

        private SpriteRenderer _renderer;

        #endregion

        #region Methods

        #region Unity Specific
        private void Start()
        {
            // Expects an Animation component with a clip named GhostAnimation; a speed of 0.6
            // plays it at 60% of normal speed.
            GetComponent<UnityEngine.Animation>()["GhostAnimation"].speed = 0.6f;
            _renderer = GetComponent<SpriteRenderer>();
            if (PlayOnStart)
            {
                // Stopping by name first leaves only one Animate loop running, because OnEnable
                // runs before Start and has already started one.
                StopCoroutine(COROUTINE_NAME);
                StartCoroutine(COROUTINE_NAME);
            }
        }

        private void OnEnable()
        {
            try
            {
                // On the first enable, OnEnable runs before Start, so _renderer is still null and
                // this line throws; the empty catch also swallows a list with fewer than two
                // sprites.
                _renderer.sprite = sprites[1];
            }
            catch (System.Exception)
            {
            }
            Play();
        }

        #endregion

        /// <summary>
        /// Воспроизводит анимацию.
        /// </summary>
        public void Play()
        {
            // Restarting by name drops any blink in progress and begins again with a fresh random
            // wait.
            StopCoroutine(COROUTINE_NAME);
            StartCoroutine(COROUTINE_NAME);
        }

        #region Coroutines

        private IEnumerator Animate()
        {
            while (true)
            {
                yield return new WaitForSeconds(Random.Range(2f, 4f));

                // The integer overload of Random.Range excludes its upper bound, so this picks 0
                // or 1 with equal odds.
                if (Random.Range(0, 2) == 1)
                {
                    yield return DoubleBlink();
                }
                else
                {
                    yield return Blink();
                }
            }
        }

        /// <summary>
        /// Each pass shows every sprite for 0.1 s and then pauses 0.07 s; with three sprites one
        /// double blink lasts 2 × (0.3 + 0.07) = 0.74 s.
        /// </summary>
        private IEnumerator DoubleBlink()
        {
            for (int i = 0; i < 2; i++)
            {
                foreach (var item in sprites)
                {
                    _renderer.sprite = item;
                    yield return new WaitForSeconds(0.1f);
                }

                yield return new WaitForSeconds(0.07f);
            }
        }

        /// <summary>
        /// With three sprites a single blink takes 0.9 s and ends on the last sprite, which stays
        /// shown until the next blink.
        /// </summary>
        private IEnumerator Blink()
        {
            foreach (var item in sprites)
            {
                _renderer.sprite = item;
                yield return new WaitForSeconds(0.3f);
            }
        }

        #endregion

        #endregion
    }
}
