/*
 * Supplies PanelResizer with two RectTransforms, FollowUsPanel and MoreApps under Canvas, found
 * anew and packed into a fresh two-item list every time RTransforms is read.
 */
namespace RelaxingMusic.MorePanel.MoreApps
{
    using RelaxingMusic.MorePanel;
    using System.Collections.Generic;
    using UnityEngine;

    public class MoreAppResizer : PanelResizer
    {
        protected override List<RectTransform> RTransforms
        {
            get
            {
                var RTransforms = new List<RectTransform>();
                RTransforms.Add(this.transform.FindChild("Canvas/FollowUsPanel").GetComponent<RectTransform>());
                RTransforms.Add(this.transform.FindChild("Canvas/MoreApps").GetComponent<RectTransform>());            
                return RTransforms;
            }
        }
    }
}
