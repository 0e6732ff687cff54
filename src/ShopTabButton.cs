/*
 * A tab button that raises onSelect with the index set by Configure when clicked. Its click
 * listener is added in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopTabButton : MonoBehaviour
{
    #region Unity's methods
    //Variable
    #region Editor
    [SerializeField] private Button m_selectButton = null;
    #endregion
    #region Debug
    /// <summary>
    /// Stays 0 until Configure is called.
    /// </summary>
    private int m_id = 0;
    #endregion
    #region Accesor
    public Action<int> onSelect;
    #endregion

    //Method
    private void Awake()
    {
        m_selectButton.onClick.AddListener(OnSelectButtonPressed);
    }
    private void OnDestroy()
    {
        m_selectButton.onClick.RemoveListener(OnSelectButtonPressed);
    }
    #endregion

    public void Configure(int tabId)
    {
        m_id = tabId;
    }

    private void OnSelectButtonPressed()
    {
        if (onSelect != null)
            onSelect(m_id);
    }
}
