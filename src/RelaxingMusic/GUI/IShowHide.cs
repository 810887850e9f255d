/*
 * Contract for showing and hiding, each in normal, immediate and forced variants.
 */
using UnityEngine;

namespace RelaxingMusic.GUI
{
	public interface IShowHide
	{
		void Show();
		void Hide(bool autoHide = false);
		void ShowImmediately();
		void HideImmediately();
		void ForcedShow();
		void ForcedHide();
	}
}
