/*
 * Enumerates five trial kinds, with underlying values numbered zero to four in order.
 */
using UnityEngine;


namespace RelaxingMusic.Models
{
	public enum TrialType
	{
		Theme,
		Themes,
		GhostPack,
		BackgroundPlay,
		LongTrack,
	};
}
