/*
 * Abstract sprite button driven by TouchScript gestures. Press and release start a short scale
 * animation and call the ButtonDown and ButtonUp hooks; ButtonUp decides whether ButtonClick runs,
 * based on where the release landed and on whether a transform (drag) gesture started in between.
 * Handlers are attached in OnEnable and detached in OnDisable, and Awake records the resting scale
 * that animations return to. Subclasses override the hooks and may change scale, the press shrink
 * factor.
 */
using System;
using System.Collections;
using TouchScript.Gestures;
using TouchScript.Layers;
using UnityEngine;

namespace Torvotor.GUI
{
    [RequireComponent(typeof(TransformGesture))]
    [RequireComponent(typeof(ReleaseGesture))]
    [RequireComponent(typeof(PressGesture))]
    [RequireComponent(typeof(BoxCollider2D))]
    [RequireComponent(typeof(SpriteRenderer))]
    public abstract class GUIButton : MonoBehaviour
    {
        public bool SoundOn;
        public bool IsScalable;
        private GUIButtonState state;
        /// <summary>
        /// Subscriptions pass straight through to the ReleaseGesture component, so the handler's
        /// sender is that gesture.
        /// </summary>
        public  virtual event EventHandler<EventArgs> ReleaseEvent
        {
            add
            { releaseGesture.Released += value; }
            remove
            { releaseGesture.Released -= value; }
        }
        public virtual event EventHandler<EventArgs> PressEvent
        {
            add
            { pressGesture.Pressed += value; }
            remove
            { pressGesture.Pressed -= value; }
        }

        private SpriteRenderer _sRenderer;
        private ReleaseGesture _releaseGesture;
        private PressGesture _pressGesture;
        private TransformGesture _transformGesture;
        private BoxCollider2D _bCollider;
        private Vector3 startScale;
        /// <summary>
        /// Press shrink factor, multiplied with the start scale: a start scale of 2 becomes 1.6
        /// while pressed.
        /// </summary>
        protected Vector2 scale = new Vector2(0.8f,0.8f);

        /// <summary>
        /// Cleared when a transform gesture starts and set again by the next release, so a drag
        /// never ends in a click.
        /// </summary>
        private bool allowClick = true;


        protected SpriteRenderer sRenderer
        {
            get
            {
                if (_sRenderer == null)
                {
                    _sRenderer = GetComponent<SpriteRenderer>();
                }
                return _sRenderer; 
            }
        }

        private ReleaseGesture releaseGesture
        {
            get
            {
                if (_releaseGesture == null)
                {
                    _releaseGesture = GetComponent<ReleaseGesture>();
                }
                return _releaseGesture;
            }
        }

        private PressGesture pressGesture
        {
            get
            {
                if (_pressGesture == null)
                {
                    _pressGesture = GetComponent<PressGesture>();
                }
                return _pressGesture;
            }
        }

        private TransformGesture transformGesture
        {
            get
            {
                if (_transformGesture == null)
                {
                    _transformGesture = GetComponent<TransformGesture>();
                }
                return _transformGesture;
            }
        }

        private BoxCollider2D bCollider
        {
            get
            {
                if (_bCollider == null)
                {
                    _bCollider = GetComponent<BoxCollider2D>();
                }
                return _bCollider;
            }
        }

        public virtual GUIButtonState State
        {
            get { return state; }
            set
            {
                state = value;
                // Only DISABLED turns the collider off; any other state turns it back on.
                // ScaleButton animates only in ENABLED.
                if (state == GUIButtonState.DISABLED)
                {
                    GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }

        public Vector3 StartScale
        {
            set { startScale = value; }
        }

        public void ResetScale()
        {
            // Z is forced to 1 regardless of the recorded start scale's z.
            this.transform.localScale = new Vector3(startScale.x, startScale.y, 1);
        }

        protected virtual void Awake()
        {
            Init();
        }

        protected virtual void OnEnable()
        {
            // Pairs with OnDisable so a re-enabled button does not collect duplicate handlers.
            PressEvent += pressEvent;
            ReleaseEvent += releaseEvent;
            transformGesture.TransformStarted += transformGesture_TransformStarted;
        }

        protected virtual void OnDisable()
        {
            PressEvent -= pressEvent;
            ReleaseEvent -= releaseEvent;
            transformGesture.TransformStarted -= transformGesture_TransformStarted;
        }
        private void Init()
        {

            // Reading GUIManager.Instance creates the shared manager, with its touch input
            // components, on first access.
            GUIManager manager = GUIManager.Instance;
            State = GUIButtonState.ENABLED;
            // Recorded here, before any press animation, so it is the resting scale releases
            // return to.
            startScale = transform.localScale;
        }
        protected virtual void ButtonDown() { }
        /// <summary>
        /// A release outside the collider never clicks; after a drag, the release only re-arms
        /// clicking, wherever it ends.
        /// </summary>
        protected virtual void ButtonUp(bool isOutside) {
            if (!isOutside)
            {
                if (allowClick)
                {
                    ButtonClick();
                }
                else
                {
                    allowClick = true;
                }
            }
            else
            {
                allowClick = true;
            }
        }
        protected virtual void ButtonClick() { }

        private void pressEvent(object sender, EventArgs e)
        {
            // Target scale is the start scale times the shrink factor, component by component.
            StartCoroutine(ScaleButton(new Vector2(scale.x * startScale.x, scale.y * startScale.y), 0.1f));
            ButtonDown();
        }

        private void releaseEvent(object sender, EventArgs e)
        {
            StartCoroutine(ScaleButton(startScale, 0.1f));
            ReleaseGesture gesture = (ReleaseGesture)sender;
            Vector3 screen = gesture.ScreenPosition;
            // The release point is converted to world space with the main camera so the 2D
            // collider can test whether it lies inside the button.
            Vector2 vec = Camera.main.ScreenToWorldPoint(screen);
            ButtonUp(!bCollider.OverlapPoint(vec));
        }
        private void transformGesture_TransformStarted(object sender, EventArgs e)
        {
            allowClick = false;
        }
        private IEnumerator ScaleButton(Vector2 newScale, float time)
        {
            if (state == GUIButtonState.ENABLED && IsScalable == true)
            {
                float elapsedTime = 0.0f;
                // Starts from the current scale, not the recorded start scale; this local shadows
                // the field.
                Vector2 startScale = gameObject.transform.localScale;
            
                while (elapsedTime < time)
                {
                    // Progress is elapsed over total time; with 0.1 s and 0.02 s frames, the first
                    // frames use 0, 0.2, 0.4 and so on.
                    gameObject.transform.localScale = Vector2.Lerp(startScale, newScale, elapsedTime / time);
                    elapsedTime += Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }

                // After the loop this always holds; it snaps to the exact target with z set to 1,
                // since the last lerp step stops short of it.
                if (!(elapsedTime < time))
                {
                    (gameObject.transform).localScale = new Vector3(newScale.x, newScale.y, 1);
                }
                yield return 0;
            }
        }
    }
}
