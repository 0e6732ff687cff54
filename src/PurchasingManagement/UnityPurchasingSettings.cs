/*
 * Defines a settings asset, creatable from the Assets menu, that stores the Android and iOS
 * product names and a debug flag, exposed through read-only properties.
 */
using UnityEngine;

namespace PurchasingManagement
{
    [CreateAssetMenu(fileName = "UnityPurchasingSettings", menuName = "Assets/UnityPurchasing/Settings", order = 0)]
    [System.Serializable]
    public class UnityPurchasingSettings : ScriptableObject
    {
        /// <summary>
        /// Both names default to empty and debug defaults to true until they are set on the asset
        /// in the inspector.
        /// </summary>
        [SerializeField]
        private string m_androidProductName = string.Empty;

        [SerializeField]
        private string m_iosProductName = string.Empty;

        [SerializeField]
        private bool m_debugMode = true;

        public string androidProductName
        {
            get
            {
                return m_androidProductName;
            }
        }
        public string iosProductName
        {
            get
            {
                return m_iosProductName;
            }
        }
        public bool debug
        {
            get
            {
                return m_debugMode;
            }
        }
    }
}
