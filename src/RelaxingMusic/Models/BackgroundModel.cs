/*
 * Steps through background sprites held in numbered prefabs, each prefab carrying two sprites in a
 * BackgroundDataSource. Each GetNext call does one of two things. It either hands over the second
 * sprite of the prefab already loaded, or it moves to the next allowed prefab number, loads that
 * prefab asynchronously from Resources and hands over its first sprite when the load ends. Sprites
 * reach the listener set in OnGotBackground, and GetNext calls made while a load runs are dropped.
 * The Reset and Unlock methods fill or empty the two lists of prefab numbers to skip.
 */
namespace RelaxingMusic.Models
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Interacts with Background Data Source.
    /// </summary>
    public class BackgroundModel : MonoBehaviour
    {
        private const string FOLDER_PATH = "Prefabs/Backgrounds/";
        private const string ATLAS_NAME = "Background_";
        /// <summary>
        /// Prefab numbers run from 1 to this value, so names go from Background_1 to Background_3.
        /// </summary>
        private const int PrefabCount = 3;

        /// <summary>
        /// True while Load runs. GetNext returns at once while it is set, so currentData, which is
        /// null during the load, is not read.
        /// </summary>
        private bool isLoadCoroutineRunning = false;
        /// <summary>
        /// Starts at 1, but the first GetNext raises it to 2 before loading, so Background_1 is
        /// reached only after wrapping.
        /// </summary>
        private int CurrentPrefab = 1;
        private Sprites CurrentSprite = Sprites.None;
        private BackgroundDataSource currentData;
        /// <summary>
        /// Prefab numbers that GetNext skips. Each Unlock method empties its list, and each Reset
        /// method refills it from the matching default array when that array is set.
        /// </summary>
        private List<int> backgroundsForExtraStuff = new List<int>();
        private List<int> backgroundsForMail = new List<int>();
        private int[] defaultExtraStuff = null;
        private int[] defaultMail = null;

        private Action<Sprite> onGotBackground = null;

        public Action<Sprite> OnGotBackground
        {
            get { return this.onGotBackground; }
            set { this.onGotBackground = value; }
        }

        /// <summary>
        /// Gets, unloads and reloads next sprites sets.
        /// </summary>
        public void GetNext()
        {
            if (!this.isLoadCoroutineRunning)
            {
                // Second half of a prefab: the sprite comes from the data already loaded, and no
                // new load starts.
                if (this.CurrentSprite == Sprites.First && this.CurrentSprite != Sprites.Seconds)
                {
                    this.CurrentSprite = Sprites.Seconds;

                    if (this.OnGotBackground != null)
                    {
                        this.OnGotBackground(this.currentData.secondSprite);
                    }

                }
                else
                {
                    this.CurrentSprite = Sprites.First;
                    this.CurrentPrefab++;
                    // Skips every number held in either list; the wrap check comes only after the
                    // skipping.
                    while (this.backgroundsForExtraStuff.Exists((int p) => { return p == this.CurrentPrefab; }) || this.backgroundsForMail.Exists((int p) => { return p == this.CurrentPrefab; }))
                    {
                        this.CurrentPrefab++;
                    }

                    // Example: with PrefabCount 3, CurrentPrefab 3 becomes 4 after the increment
                    // and then wraps to 1, so Background_1 is loaded.
                    if (this.CurrentPrefab > PrefabCount)
                    {
                        this.CurrentPrefab = 1;
                    }

                    string prefabName = ATLAS_NAME + this.CurrentPrefab.ToString();

                    this.StopCoroutine("Load");
                    this.StartCoroutine(this.Load(prefabName));
                }
            }
        }

        /// <summary>
        /// Unloads reference to sprites.
        /// </summary>
        public void Unload()
        {
            this.StopCoroutine("UnloadCoroutine");
            this.StartCoroutine(this.UnloadCoroutine());
        }

        public void ResetExtraStuff()
        {
            this.backgroundsForExtraStuff.Clear();
            if (this.defaultExtraStuff != null)
            {
                this.backgroundsForExtraStuff.AddRange(this.defaultExtraStuff);
            }
        }

        public void UnlockExtraStuff()
        {
            this.backgroundsForExtraStuff.Clear();
        }

        public void ResetMail()
        {
            this.backgroundsForMail.Clear();
            if (this.defaultMail != null)
            {
                this.backgroundsForMail.AddRange(this.defaultMail);
            }
        }

        public void UnlockMail()
        {
            this.backgroundsForMail.Clear();
        }
        

        private IEnumerator Load(string prefab)
        {
            this.currentData = null;
            this.isLoadCoroutineRunning = true;
            ResourceRequest req = Resources.LoadAsync<GameObject>(FOLDER_PATH + prefab);
            yield return req;
            // The loaded prefab must carry a BackgroundDataSource; its two sprites are read from
            // there.
            this.currentData = (req.asset as GameObject).GetComponent<BackgroundDataSource>();

            if (this.OnGotBackground != null)
            {
                this.OnGotBackground(this.currentData.firstSprite);
            }

            this.isLoadCoroutineRunning = false;
        }

        /// <summary>
        /// Waits for Resources.UnloadUnusedAssets, which frees loaded assets that nothing
        /// references any more.
        /// </summary>
        private IEnumerator UnloadCoroutine()
        {
            yield return Resources.UnloadUnusedAssets();
        }

        private enum Sprites
        {
            None,
            First,
            Seconds,
        }
    }

}
