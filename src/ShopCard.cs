/*
 * Shows one skin in the shop for one of three categories: 0 wheels, 1 trails, 2 heroes. Configure
 * reads the selected and unlocked state from GameManager.datas and picks the sprite. SetState then
 * applies the lock, tick mark, tint and outline. A button press sends the skin id through
 * onSelect, with the listener added in Awake and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShopCard : MonoBehaviour {

	[SerializeField]
	private Button m_selectButton;

	[SerializeField]
	private Image m_skinImage;

	[SerializeField]
	private GameObject m_selectTickMark;

	[SerializeField]
	private GameObject m_lock;

	[SerializeField]
	private Image m_background;

	[SerializeField]
	private Outline m_backgroundOutline;

	[SerializeField]
	private Color m_unlockedBackgroundColor;

	[SerializeField]
	private Color m_backgroundOutlineColor;

	[SerializeField]
	private Color m_selectedBackgroundOutlineColor;

	[SerializeField]
	private Sprite m_baseTrailSprite;

	public enum State
	{
		Locked,
		Unlocked,
		Selected
	}

	private int m_id;

	/// <summary>
	/// Called with the skin id on press; nothing happens if it is null.
	/// </summary>
	public Action<int> onSelect;

	private void Awake()
	{
		m_selectButton.onClick.AddListener(OnSelectButtonPressed);
	}

	private void OnDestroy()
	{
		m_selectButton.onClick.RemoveListener(OnSelectButtonPressed);
	}

	/// <summary>
	/// Selected wins over unlocked and the default is Locked. Trails share one base sprite, told
	/// apart only by tint. Any other listSelected leaves the sprite as it was and stays Locked.
	/// </summary>
	public void Configure(int skinId, int listSelected)
	{
        m_id = skinId;

		State state = State.Locked;
        switch(listSelected)
        {
            case 0:
                if (GameManager.datas.selectedWheelId == m_id)
                {
                    state = State.Selected;
                }
                else if (GameManager.datas.IsWheelSkinUnlocked(m_id))
                {
                    state = State.Unlocked;
                }
                m_skinImage.sprite = GameManager.assets.WheelSkinSprites[m_id];
                break;
            case 1:
                if (GameManager.datas.selectedTrailId == m_id)
                {
                    state = State.Selected;
                }
                else if (GameManager.datas.IsTrailSkinUnlocked(m_id))
                {
                    state = State.Unlocked;
                }
                m_skinImage.sprite = m_baseTrailSprite;
                break;
            case 2:
                if (GameManager.datas.selectedHeroId == m_id)
                {
                    state = State.Selected;
                }
                else if (GameManager.datas.IsHeroSkinUnlocked(m_id))
                {
                    state = State.Unlocked;
                }
                m_skinImage.sprite = GameManager.assets.HeroSkinSprite[m_id];
                break;
        }

        SetState(state, listSelected);
	}

	/// <summary>
	/// Lock and tick are cleared first so a reused card keeps no marks from a previous state;
	/// unknown lists fall back to wheel colours.
	/// </summary>
	public void SetState(State state, int listSelected)
	{
		m_lock.SetActive(false);
		m_selectTickMark.SetActive(false);
        Color[] colors;
        switch (listSelected)
        {
            default:
            case 0:
                colors = GameManager.assets.WheelSkinSpritesColor;
                break;

            case 1:
                colors = GameManager.assets.trailMaterialColor;
                break;

            case 2:
                colors = GameManager.assets.HeroSkinSpritesColor;
                break;
        }

		switch(state)
		{
			case State.Locked:
				m_lock.SetActive(true);
				// Ids past the colour table get white instead.
				if (m_id < colors.Length)
				{
					// Multiplying by 0.25 scales alpha too, so white becomes (0.25, 0.25, 0.25,
					// 0.25), dim and mostly transparent.
					m_skinImage.color = colors[m_id] * .25f;
				}
				else
				{
					m_skinImage.color = Color.white * .25f;
				}
				m_backgroundOutline.effectColor = m_backgroundOutlineColor;
				break;

			case State.Unlocked:
				m_background.color = m_unlockedBackgroundColor;
				if (m_id < colors.Length)
				{
					m_skinImage.color = colors[m_id];
				}
				else
				{
					m_skinImage.color = Color.white;
				}
				m_backgroundOutline.effectColor = m_backgroundOutlineColor;
				break;

			case State.Selected:
				m_background.color = m_unlockedBackgroundColor;
				if (m_id < colors.Length)
				{
					m_skinImage.color = colors[m_id];
				}
				else
				{
					m_skinImage.color = Color.white;
				}
				m_selectTickMark.SetActive(true);
				m_backgroundOutline.effectColor = m_selectedBackgroundOutlineColor;
				break;
		}
	}

	private void OnSelectButtonPressed()
	{
		if( onSelect != null)
		{
			onSelect(m_id);
		}
	}

}
