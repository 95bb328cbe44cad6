/*
 * Plays a named clip on the sibling Animation, then polls in Update until it stops and runs the
 * stored callback once; the clip name also marks a play in progress.
 */
using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Plays a clip of the Animation beside it and calls back once the clip has stopped.
    /// </summary>
    public class UIAnimator : MonoBehaviour
    {
        private string m_currentAnim;
        private Action m_callback;

        /// <summary>
        /// Calling again before the clip stops replaces the pending callback, so the earlier one
        /// never runs.
        /// </summary>
        public void PlayAnimation(string animName, Action callback = null)
        {
            m_currentAnim = animName;
            m_callback = callback;
            GetComponent<Animation>().Play(animName);
        }

        public string GetCurrentAnim()
        {
            return m_currentAnim;
        }

        private void Update()
        {
            if (null != m_currentAnim && !GetComponent<Animation>().isPlaying)
            {
                // Both fields are cleared before invoking, so a callback that starts another clip
                // keeps that new clip's state.
                Action callback = m_callback;
                m_currentAnim = null;
                m_callback = null;
                if (null != callback)
                {
                    callback();
                }
            }
        }
    }
}
