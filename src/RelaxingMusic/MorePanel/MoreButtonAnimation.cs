/*
 * Animates four menu buttons with DOTween. The buttons can fan out horizontally from the origin,
 * gather back to the origin, or slide into a smaller vertical column at the x of a button found
 * two levels up the hierarchy. Each public play method first kills and clears the running
 * sequences, then builds one new sequence per button under the same keys. A button's collider is
 * off while it moves. The end callback of a show or move-right sequence turns it back on and drops
 * that sequence from the dictionary.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using Torvotor.GUI;
using RelaxingMusic.MorePanel.Animations;

namespace RelaxingMusic.MorePanel
{
    public class MoreButtonAnimation : MonoBehaviour
    {
        private const float ANIMATION_TIME = 0.5f;               
        private const string SETTING_BUTTON = "Settings";
        private const string PLAYLIST_BUTTON = "Playlist";
        private const string LECTORS_BUTTON = "Payment";
        private const string APP_BUTTON = "App";
        private const string ABOUT_BUTTON = "About";
        
        /// <summary>
        /// Set in Awake to the MoreButton child of this object's grandparent; its world x is where
        /// the move-right column ends up.
        /// </summary>
        private Transform mainButton;
                        
        /// <summary>
        /// Filled once in Awake with four entries, so every loop works on Settings, Playlist, App
        /// and About; the Playlist and App keys map to children named SongList and MoreApps.
        /// </summary>
        private Dictionary<string, Transform> buttons = new Dictionary<string, Transform>();
        /// <summary>
        /// Holds at most one sequence per button key, because Dictionary.Add throws on a duplicate
        /// key; this is why every play method clears it before building new sequences.
        /// </summary>
        private Dictionary<string, Sequence> sequences = new Dictionary<string, Sequence>();        
        
        #region private methods

        private void Awake()
        {
            // Set up DOTween
			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            buttons.Add(SETTING_BUTTON, transform.FindChild(SETTING_BUTTON));
            buttons.Add(PLAYLIST_BUTTON, transform.FindChild("SongList"));
            buttons.Add(APP_BUTTON, transform.FindChild("MoreApps"));
            buttons.Add(ABOUT_BUTTON, transform.FindChild(ABOUT_BUTTON));            
            mainButton =transform.parent.parent.FindChild("MoreButton");
        }

        private void OnDisable()
        {
            // Snaps each button back to unit scale at the origin, so a later show starts from a
            // known layout rather than wherever a tween left it.
            ScaleToOne();
            MoveToCenter();
        }
          
        #endregion

        public void PlayShowAnimation()
        {

            foreach (KeyValuePair<string, Transform> pair in buttons)
            {
                // Switches colliders on and resets positions; SetMoveSequence then disables each
                // collider again until that button's sequence finishes.
                pair.Value.GetComponent<BoxCollider2D>().enabled = true;
                pair.Value.transform.position = Vector2.zero;
            }
            foreach (KeyValuePair<string, Sequence> valuePair in sequences)
            {
                // Old sequences are killed before the clear so they stop moving the buttons
                // alongside the new ones.
                valuePair.Value.Kill();
            }
            sequences.Clear();
            // Each button overshoots to the first x and settles at the second, e.g. Playlist goes
            // 0 → -4.5 → -3.75; the four pairs mirror each other around x 0.
            SetMoveSequence(PLAYLIST_BUTTON, -4.5f, -3.75f, AnimationsTime.SHOW_ANIMATION_TO_FIRST_X_POSITION,
                AnimationsTime.SHOW_ANIMATION_TO_SECOND_X_POSITION);
            SetMoveSequence(SETTING_BUTTON, -1.5f, -1.25f, AnimationsTime.SHOW_ANIMATION_TO_FIRST_X_POSITION,
                AnimationsTime.SHOW_ANIMATION_TO_SECOND_X_POSITION);
            SetMoveSequence(APP_BUTTON, 1.5f, 1.25f, AnimationsTime.SHOW_ANIMATION_TO_FIRST_X_POSITION,
                AnimationsTime.SHOW_ANIMATION_TO_SECOND_X_POSITION);
            SetMoveSequence(ABOUT_BUTTON, 4.5f, 3.75f, AnimationsTime.SHOW_ANIMATION_TO_FIRST_X_POSITION,
                AnimationsTime.SHOW_ANIMATION_TO_SECOND_X_POSITION);
        }

        public void PlayHideAnimation()
        {
            foreach (KeyValuePair<string, Sequence> pair in sequences)
            {                
                pair.Value.Kill();
            }
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {                
                // Colliders stay off after hiding: the center sequences have no end callback, so
                // only the next show or move-right call turns them back on.
                pair.Value.GetComponent<BoxCollider2D>().enabled = false;
            }
            sequences.Clear();            
            SetMoveToCenterSequence();            
        }

        public void PlayMoveToRightAnimation()
        {
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {                
                pair.Value.GetComponent<BoxCollider2D>().enabled = true;
            }
            foreach (KeyValuePair<string, Sequence> pair in sequences)
            {
                pair.Value.Kill();
            }
            sequences.Clear();
            // Traced for Playlist: x to -4.5, then x to 5, then to the main button's x, then y to
            // 3 and settling at 2.2; the four final y values 2.2, 1, -0.2 and -1.4 are 1.2 apart
            // and form a column.
            SetMoveToRightSequence(PLAYLIST_BUTTON, -4.5f, 5f, 3f, 2.2f);
            SetMoveToRightSequence(SETTING_BUTTON, -1.5f, 5f, 1.6f, 1f);
            SetMoveToRightSequence(APP_BUTTON, 1.5f, 5f, 0f, -0.2f);
            SetMoveToRightSequence(ABOUT_BUTTON, 4.5f, 5f, -1.6f, -1.4f);
            // The scale tweens are not stored in sequences, so the kill loops do not stop them.
            ScaleSequence();
        }

        private void SetMoveSequence(string name, float firstPosX, float secondPositionX,
            float timeToFirstPosX = ANIMATION_TIME, float timeToSecondPosX = ANIMATION_TIME)
        {
            // Disabled until RemoveSequence runs after the last move, so the button cannot be
            // clicked while it is moving.
            buttons[name].GetComponent<BoxCollider2D>().enabled = false;
            Sequence seq = DOTween.Sequence();
            seq.Append(buttons[name].DOMoveX(firstPosX, timeToFirstPosX));
            seq.Append(buttons[name].DOMoveX(secondPositionX, timeToSecondPosX));
            // Runs after both moves; each call captures its own name, so each callback removes
            // only its own entry.
            seq.AppendCallback(() => { RemoveSequence(name); });            
            sequences.Add(name, seq);            
        }

        private void SetMoveToRightSequence(string name, float firstPosX, float secondPositionX, float firstPosY, float secondPosY,
            float timeToFirstPosX = AnimationsTime.MOVE_TO_RIGHT_FIRST, float timeToSecondPosX = AnimationsTime.MOVE_TO_RIGHT_SECOND,
            float timeToRightSideMove = AnimationsTime.MOVE_TO_RIGHT_THIRD, float timeToFirstPosY = AnimationsTime.MOVE_TO_RIGHT_FOURTH,
            float timeToSecondPosY = AnimationsTime.MOVE_TO_RIGHT_FIFTH)
        {
            buttons[name].GetComponent<BoxCollider2D>().enabled = false;
            Sequence sequence = DOTween.Sequence();
            sequence.Append(buttons[name].DOMoveX(firstPosX, timeToFirstPosX));
            sequence.Append(buttons[name].DOMoveX(secondPositionX, timeToSecondPosX));
            // The main button's x is read when the sequence is built, not when this step plays.
            sequence.Append(buttons[name].DOMoveX(mainButton.transform.position.x, timeToRightSideMove));
            sequence.Append(buttons[name].DOMoveY(firstPosY, timeToFirstPosY));
            sequence.Append(buttons[name].DOMoveY(secondPosY, timeToSecondPosY));
            sequence.AppendCallback(() => { RemoveSequence(name); });
            sequences.Add(name, sequence);
        }

        private void SetMoveToCenterSequence()
        {
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {
                // Undoes the 0.6 StartScale set by ScaleSequence; localScale itself is reset only
                // in OnDisable.
                pair.Value.GetComponent<GUIButton>().StartScale = Vector3.one;
                Sequence sequence = DOTween.Sequence();
                // Y moves first, over 1 second, then X, so a right-side column drops to y 0 before
                // collapsing to the origin.
                sequence.Append(pair.Value.DOMoveY(0f, 1f));
                sequence.Append(pair.Value.DOMoveX(0f, ANIMATION_TIME));
                sequences.Add(pair.Key, sequence);
            }
        }

        private void ScaleSequence()
        {
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {       
                pair.Value.DOScale(0.6f, AnimationsTime.WHOLE_MOVE_TO_RIGHT_TIME);
                pair.Value.GetComponent<GUIButton>().StartScale = new Vector3(0.6f, 0.6f, 0.6f);         
            }
        }

        /// <summary>
        /// Ends a show or move-right run: later kill loops skip the finished sequence, and the
        /// button becomes clickable again.
        /// </summary>
        private void RemoveSequence(string name)
        {
            sequences.Remove(name);
            buttons[name].GetComponent<BoxCollider2D>().enabled = true;
        }

        private void ScaleToOne()
        {
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {
                pair.Value.localScale = Vector3.one;
            }
        }

        private void MoveToCenter()
        {
            foreach (KeyValuePair<string, Transform> pair in buttons)
            {
                pair.Value.position = Vector3.zero;
            }
        }
    }
}
