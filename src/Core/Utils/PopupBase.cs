using System;
using UI;
using Core.Audio;
using Core.Events;
using UnityEngine;

namespace Core.Utils
{
	/// <summary>
	/// Base for popups; a static counter tracks how many are open so the back key and other screens
	/// can tell whether a popup is showing.
	/// </summary>
	public class PopupBase : RequestBaseBehaviour
	{
		private static int s_popupsActive;
		private static bool s_popupPending;

		private const string ANIM_INTRO = "Intro";
		private const string ANIM_OUTRO = "Outro";

		private const string AUDIO_CLOSE = "BUTTON_BACK";

		protected Action<int> m_callback;

		/// <summary>
		/// Another popup should be opened soon.
		/// </summary>
		public static void LogPendingPopup()
		{
			s_popupPending = true;
		}

		/// <summary>
		/// Opens the popup prefab at that Resources path; the callback is the popup's to call.
		/// </summary>
		public static T ShowPopup<T>(string prefab, Action<int> callback) where T : PopupBase
		{
			T popup = Instantiate(Resources.Load<GameObject>(prefab)).GetComponent<T>();
			popup.m_callback = callback;
			s_popupsActive++;
			s_popupPending = false;
			GeneralEvents.SystemBackPressed += popup.OnBackPressed;

			UIAnimator uiAnimator = popup.GetComponent<UIAnimator>();
			if (null != uiAnimator)
			{
				uiAnimator.PlayAnimation(ANIM_INTRO);
			}
			return popup;
		}

		public static bool IsTherePopupActive()
		{
			// A pending popup counts as active, so checks made before the next popup opens still
			// report true.
			return s_popupsActive > 0 || s_popupPending;
		}

		public static int NumPopupsActive()
		{
			return s_popupsActive;
		}

		/// CLOSE THIS POPUP
		protected virtual void Close()
		{
			// The count drops as soon as closing starts, before the outro finishes and the object
			// is destroyed.
			s_popupsActive--;
			UIAnimator uiAnimator = GetComponent<UIAnimator>();
			AudioManager.Instance.PlayOneShot(AUDIO_CLOSE, 2, 1f);
			// Handle animations
			if (null != uiAnimator)
			{
				uiAnimator.PlayAnimation(ANIM_OUTRO, ()=>{Destroy (gameObject);});
			}
			else
			{
				Destroy (gameObject);
			}

			GeneralEvents.SystemBackPressed -= OnBackPressed;
		}

		protected virtual void OnBackPressed()
		{
			// Only close if this is the only popup
			if(NumPopupsActive() == 1)
			{
				Close();
			}
		}

	}
}
