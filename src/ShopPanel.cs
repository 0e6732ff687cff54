/*
 * Runs a skin shop with three tabs: 0 for wheels, 1 for trails and 2 for heroes. Awake builds one
 * card per asset in each tab, subscribes to their selection events, sets up the tab buttons and
 * opens tab 0. Changing tab rebinds the single buy button to that tab's handler and recomputes the
 * price. A purchase unlocks a random locked skin, deducts coins, refreshes the labels and price,
 * selects the new skin and saves. Selecting a skin swaps the card states, scrolls to the card and
 * raises a change event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopPanel : MonoBehaviour
{
    //Bien noi bo
    private Dictionary<int, ShopCard> m_wheelShopCards = new Dictionary<int, ShopCard>();
    private Dictionary<int, ShopCard> m_trailShopCards = new Dictionary<int, ShopCard>();
    private Dictionary<int, ShopCard> m_heroShopCards = new Dictionary<int, ShopCard>();

    /// <summary>
    /// Price of the next skin on the current tab, kept up to date by UpdateSkinPrice. The buy
    /// handlers both check and deduct this value.
    /// </summary>
    private int m_skinPrice = ConfigScript.SkinBasePrice;

    #region Unity's methods
    //Variable
    #region Editor
    [SerializeField] private Text m_coinsText = null;
    [SerializeField] private Text m_priceText = null;
    [SerializeField] private Button m_buyButton = null;
    [SerializeField] private ShopTabButton[] m_tabButtons = null;
    [SerializeField] private ShopCard m_shopCardPrefab = null;
    /// <summary>
    /// Both this array and the scroll rects are indexed by tab id: 0 wheels, 1 trails, 2 heroes.
    /// </summary>
    [SerializeField] private RectTransform[] m_shopCardParents = null;
    [SerializeField] private ScrollRect[] m_shopScrollRects = null;
    #endregion
    #region Debug
    /// <summary>
    /// Current tab id, read by UpdateSkinPrice to choose which unlocked count sets the price.
    /// </summary>
    private int m_panelSelected;
    #endregion
    #region Accesor
    public Action onChangeWheel;
    public Action onChangeTrail;
    public Action onChangeHero;
    /// <summary>
    /// Receives the coin total each time the coin label is refreshed.
    /// </summary>
    public Action<int> onChangeCoin;
    #endregion

    //Method
    protected void Awake()
    {
        // m_panelSelected is still 0 here, so this prices the wheel tab and fills the price label
        // before any tab is chosen.
        UpdateSkinPrice();

        m_buyButton.onClick.AddListener(OnClickBuyWheelButton);

        for (int i = 0; i < GameManager.assets.WheelSkinSprites.Length; i++)
        {
            // The second argument to Configure is the tab id, matching the parent index.
            ShopCard card = Instantiate(m_shopCardPrefab, m_shopCardParents[0]);
            card.Configure(i, 0);
            card.onSelect += OnWheelSelect;
            m_wheelShopCards.Add(i, card);
        }
        for (int i = 0; i < GameManager.assets.trailMaterial.Length; i++)
        {
            ShopCard card = Instantiate(m_shopCardPrefab, m_shopCardParents[1]);
            card.Configure(i, 1);
            card.onSelect += OnTrailSelect;
            m_trailShopCards.Add(i, card);
        }
        for (int i = 0; i < GameManager.assets.HeroSkinSprite.Length; i++)
        {
            ShopCard card = Instantiate(m_shopCardPrefab, m_shopCardParents[2]);
            card.Configure(i, 2);
            card.onSelect += OnHeroSelect;
            m_heroShopCards.Add(i, card);
        }

        // Each tab button reports its array index, which OnClickTabButton treats as the tab id.
        for (int i = 0; i < m_tabButtons.Length; i++)
        {
            m_tabButtons[i].Configure(i);
            m_tabButtons[i].onSelect += OnClickTabButton;
        }

        // Opening tab 0 clears the listeners bound so far, binds the wheel buy handler, sets
        // whether the button is enabled and shows only the first scroll view.
        OnClickTabButton(0);
    }
    private void OnEnable()
    {
        // Keeps the coin label equal to GameManager.datas.coins each time the panel is shown.
        UpdateCoinCount();

        OnWheelSelect(GameManager.datas.selectedWheelId);
        OnHeroSelect(GameManager.datas.selectedHeroId);
        OnTrailSelect(GameManager.datas.selectedTrailId);
    }
    #endregion
    private void UpdateCoinCount()
    {
        m_coinsText.text = GameManager.datas.coins.ToString();
        if (onChangeCoin != null)
            onChangeCoin(GameManager.datas.coins);
    }
    private void UpdateSkinPrice()
    {
        // The price grows linearly with the number of skins already unlocked in the tab. With a
        // base of 100 and growth of 50, three unlocked skins give 100 + 50 * 3 = 250. Any tab id
        // other than 0 to 2 leaves the price and label unchanged.
        switch (m_panelSelected)
        {
            case 0:
                m_skinPrice = ConfigScript.SkinBasePrice +
                    (ConfigScript.SkinPriceGrowth * GameManager.datas.unlockedWheelSkinCount);
                m_priceText.text = m_skinPrice.ToString();
                break;
            case 1:
                m_skinPrice = ConfigScript.SkinBasePrice +
                    (ConfigScript.SkinPriceGrowth * GameManager.datas.unlockedTrailSkinCount);
                m_priceText.text = m_skinPrice.ToString();
                break;
            case 2:
                m_skinPrice = ConfigScript.SkinBasePrice +
                    (ConfigScript.SkinPriceGrowth * GameManager.datas.unlockedHeroSkinCount);
                m_priceText.text = m_skinPrice.ToString();
                break;
        }
    }

    #region Listener
    private void OnClickBuyWheelButton()
    {
        // Needs enough coins and at least one skin still locked. The second check keeps the random
        // pick below from drawing from an empty list, as long as the unlocked count agrees with
        // the per-id flags.
        if (GameManager.datas.coins >= m_skinPrice &&
            GameManager.datas.unlockedWheelSkinCount < GameManager.assets.WheelSkinSprites.Length)
        {
            List<int> idLockedSkins = new List<int>();
            for (int i = 0; i < GameManager.assets.WheelSkinSprites.Length; i++)
                if (!GameManager.datas.IsWheelSkinUnlocked(i))
                    idLockedSkins.Add(i);
            // Range with int arguments excludes the upper bound, so any index of the list can be
            // picked.
            int id = idLockedSkins[UnityEngine.Random.Range(0, idLockedSkins.Count)];

            GameManager.datas.UnlockWheelSkin(id);
            // Coins are taken at the price read before the unlock. UpdateSkinPrice then raises it
            // for the next purchase.
            GameManager.datas.coins -= m_skinPrice;

            // Disables the button once every skin in the tab is owned.
            if (GameManager.assets.WheelSkinSprites.Length <= GameManager.datas.unlockedWheelSkinCount)
            {
                m_buyButton.interactable = false;
            }

            UpdateCoinCount();
            UpdateSkinPrice();

            // The new id was locked and the current one is unlocked, so they differ and the select
            // call goes through, marking the new card as selected and scrolling to it.
            OnWheelSelect(id);
            // Persists the data only after all in-memory changes are made.
            GameManager.datas.SaveDatas();
        }
    }
    private void OnClickBuyTrailButton()
    {
        // Same flow as the wheel purchase, applied to the trail counts, trail cards and tab 1.
        if (GameManager.datas.coins >= m_skinPrice &&
           GameManager.datas.unlockedTrailSkinCount < GameManager.assets.trailMaterial.Length)
        {
            List<int> idLockedSkins = new List<int>();
            for (int i = 0; i < GameManager.assets.trailMaterial.Length; i++)
                if (!GameManager.datas.IsTrailSkinUnlocked(i))
                    idLockedSkins.Add(i);
            int id = idLockedSkins[UnityEngine.Random.Range(0, idLockedSkins.Count)];

            GameManager.datas.UnlockTrailSkin(id);
            GameManager.datas.coins -= m_skinPrice;

            if (GameManager.assets.trailMaterial.Length <= GameManager.datas.unlockedTrailSkinCount)
            {
                m_buyButton.interactable = false;
            }

            UpdateCoinCount();
            UpdateSkinPrice();

            OnTrailSelect(id);
            GameManager.datas.SaveDatas();
        }
    }
    private void OnClickBuyHeroButton()
    {
        // Same flow as the wheel purchase, applied to the hero counts, hero cards and tab 2.
        if (GameManager.datas.coins >= m_skinPrice &&
           GameManager.datas.unlockedHeroSkinCount < GameManager.assets.HeroSkinSprite.Length)
        {
            List<int> idLockedSkins = new List<int>();
            for (int i = 0; i < GameManager.assets.HeroSkinSprite.Length; i++)
                if (!GameManager.datas.IsHeroSkinUnlocked(i))
                    idLockedSkins.Add(i);
            int id = idLockedSkins[UnityEngine.Random.Range(0, idLockedSkins.Count)];

            GameManager.datas.UnlockHeroSkin(id);
            GameManager.datas.coins -= m_skinPrice;

            if (GameManager.assets.HeroSkinSprite.Length <= GameManager.datas.unlockedHeroSkinCount)
            {
                m_buyButton.interactable = false;
            }

            UpdateCoinCount();
            UpdateSkinPrice();

            OnHeroSelect(id);
            GameManager.datas.SaveDatas();
        }
    }

    /// <summary>
    /// Re-enable the button before the per-tab check so a fully bought tab does not leave it
    /// disabled for the others. Clearing listeners keeps only the handler of the chosen tab bound.
    /// </summary>
    private void OnClickTabButton(int tabId)
    {
        // Must be set before UpdateSkinPrice, which switches on it.
        m_panelSelected = tabId;

        UpdateSkinPrice();
        m_buyButton.interactable = true;
        // A tab id without a case below leaves the button enabled with no listener.
        m_buyButton.onClick.RemoveAllListeners();

        switch (tabId)
        {
            case 0:
                if (GameManager.assets.WheelSkinSprites.Length <= GameManager.datas.unlockedWheelSkinCount)
                {
                    m_buyButton.interactable = false;
                }
                Debug.Log(GameManager.assets.WheelSkinSprites.Length + " " + GameManager.datas.unlockedWheelSkinCount);
                m_buyButton.onClick.AddListener(OnClickBuyWheelButton);
                break;
            case 1:
                if (GameManager.assets.trailMaterial.Length <= GameManager.datas.unlockedTrailSkinCount)
                {
                    m_buyButton.interactable = false;
                }

                m_buyButton.onClick.AddListener(OnClickBuyTrailButton);
                break;
            case 2:
                if (GameManager.assets.HeroSkinSprite.Length <= GameManager.datas.unlockedHeroSkinCount)
                {
                    m_buyButton.interactable = false;
                }

                m_buyButton.onClick.AddListener(OnClickBuyHeroButton);
                break;
        }

        // Shows only the scroll view whose index equals tabId.
        for (int i = 0; i < m_shopScrollRects.Length; i++)
        {
            m_shopScrollRects[i].gameObject.SetActive(i == tabId);
        }
    }

    private void OnWheelSelect(int wheelId)
    {
        // Reselecting the current id does nothing, and a locked id is ignored below.
        if (wheelId == GameManager.datas.selectedWheelId)
            return;

        if (GameManager.datas.IsWheelSkinUnlocked(wheelId))
        {
            // The previously selected card is reset before selectedWheelId is overwritten, because
            // its id is read from that field.
            m_wheelShopCards[GameManager.datas.selectedWheelId].
                SetState(ShopCard.State.Unlocked, 0);
            GameManager.datas.selectedWheelId = wheelId;
            m_wheelShopCards[wheelId].
                SetState(ShopCard.State.Selected, 0);

            // Sets the content's y to the card's y negated, minus half the viewport height. A card
            // at y -600 in a 400-high viewport gives 600 - 200 = 400.
            m_shopScrollRects[0].content.anchoredPosition = new Vector2(0.0f,
                -m_wheelShopCards[wheelId].GetComponent<RectTransform>().anchoredPosition.y -
                m_shopScrollRects[0].viewport.rect.height / 2);

            // Listeners are notified only when the selection actually changed.
            if (onChangeWheel != null)
                onChangeWheel();
        }
    }
    /// <summary>
    /// Same steps as OnWheelSelect, using trail data, trail cards and scroll view 1.
    /// </summary>
    private void OnTrailSelect(int trailId)
    {
        if (trailId == GameManager.datas.selectedTrailId)
            return;

        if (GameManager.datas.IsTrailSkinUnlocked(trailId))
        {
            m_trailShopCards[GameManager.datas.selectedTrailId].
                SetState(ShopCard.State.Unlocked, 1);
            GameManager.datas.selectedTrailId = trailId;
            m_trailShopCards[trailId].
                SetState(ShopCard.State.Selected, 1);

            m_shopScrollRects[1].content.anchoredPosition = new Vector2(0.0f,
                -m_trailShopCards[trailId].GetComponent<RectTransform>().anchoredPosition.y -
                m_shopScrollRects[1].viewport.rect.height / 2);

            if (onChangeTrail != null)
                onChangeTrail();
        }
    }
    /// <summary>
    /// Same steps as OnWheelSelect, using hero data, hero cards and scroll view 2.
    /// </summary>
    private void OnHeroSelect(int heroId)
    {
        if (heroId == GameManager.datas.selectedHeroId)
            return;

        if (GameManager.datas.IsHeroSkinUnlocked(heroId))
        {
            m_heroShopCards[GameManager.datas.selectedHeroId].
                SetState(ShopCard.State.Unlocked, 2);
            GameManager.datas.selectedHeroId = heroId;
            m_heroShopCards[heroId].
                SetState(ShopCard.State.Selected, 2);

            m_shopScrollRects[2].content.anchoredPosition = new Vector2(0.0f,
                -m_heroShopCards[heroId].GetComponent<RectTransform>().anchoredPosition.y -
                m_shopScrollRects[2].viewport.rect.height / 2);

            if (onChangeHero != null)
                onChangeHero();
        }
    }

    #endregion
}
