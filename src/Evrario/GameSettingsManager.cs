using Core.Utils;
using EvrarioObjects;
using UnityEngine;

namespace Evrario
{
    public class GameSettingsManager : MonoSingleton<GameSettingsManager>
    {
        private GameSettings m_gameSettings;

        /// <summary>
        /// Loaded from Resources/GameSettings on first use.
        /// </summary>
        public GameSettings GetGameSettings()
        {
            if (null == m_gameSettings)
            {
                m_gameSettings = JsonUtility.FromJson<GameSettings>(Resources.Load<TextAsset>("GameSettings").text);
            }
            return m_gameSettings;
        }
    }
}
