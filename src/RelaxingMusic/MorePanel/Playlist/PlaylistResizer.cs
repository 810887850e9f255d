/*
 * Passes the playlist's "Title" and "Scroll View" rect transforms to PanelResizer, so both are
 * shifted down for a banner ad.
 */
using System.Collections.Generic;
using UnityEngine;
using Torvotor.Utils;

namespace RelaxingMusic.MorePanel.Playlist
{
	public class PlaylistResizer : PanelResizer
	{
		protected override List<RectTransform> RTransforms
		{
			get
			{
				var rTransforms = new List<RectTransform>();
				rTransforms.Add(transform.FindChild("Title").GetComponent<RectTransform>());
				rTransforms.Add(transform.FindChild("Scroll View").GetComponent<RectTransform>());
				return rTransforms;
			}
		}
	}
}
