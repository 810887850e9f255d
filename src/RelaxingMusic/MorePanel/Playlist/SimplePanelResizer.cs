using System.Collections.Generic;
using UnityEngine;

namespace RelaxingMusic.MorePanel.Playlist
{
    public class SimplePanelResizer : PanelResizer
    {
        /// <summary>
        /// Builds a new single-item list on every read, holding only the "Canvas/Scroll View" rect.
        /// </summary>
        protected override List<RectTransform> RTransforms
        {
            get
            {
                List<RectTransform> val = new List<RectTransform>();
                val.Add(transform.FindChild("Canvas/Scroll View").GetComponent<RectTransform>());
                return val;
            }
        }
    }
}
