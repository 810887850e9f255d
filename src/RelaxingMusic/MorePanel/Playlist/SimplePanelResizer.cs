/*
 * Gives the PanelResizer base one RectTransform to resize, the "Canvas/Scroll View" child,
 * building a new list on every read of the property.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RelaxingMusic.MorePanel.Playlist
{
    public class SimplePanelResizer : PanelResizer
    {
        protected override List<RectTransform> RTransforms
        {
            get
            {
                List<RectTransform> rTransforms = new List<RectTransform>();
                rTransforms.Add(transform.FindChild("Canvas/Scroll View").GetComponent<RectTransform>());
                return rTransforms;
            }
        }
    }
}
