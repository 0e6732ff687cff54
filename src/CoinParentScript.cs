/*
 * Wraps one coin: it tints the coin for normal or berzerk mode and reports the player passing it
 * uncollected to the Character. It raises the static onCoinDestroyed both when the coin is
 * collected and when this object is destroyed.
 */
using UnityEngine;

public class CoinParentScript : MonoBehaviour
{
    [SerializeField]
    private CoinScript coin;

    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// This is static and shared by every instance, so a collected coin whose parent is later
    /// destroyed reaches listeners twice.
    /// </summary>
    public static System.Action<CoinParentScript> onCoinDestroyed;
    private bool isCoinCollected;

    [SerializeField]
    private Color standardColor = new Color(1, 238 / 255f, 9 / 255f);

    [SerializeField]
    private Color berzerkColor = new Color(1, 177 / 255f, 9 / 255f);

    private void Start()
    {
        // spriteRenderer is set only here, so SetBerzerk must not be called before Start.
        spriteRenderer = coin.GetComponent<SpriteRenderer>();
        coin.onCollected += OnCoinCollected;

        // Only berzerk needs a change at spawn; otherwise the sprite keeps its own color.
        if (Character.isBerzerk)
        {
            spriteRenderer.color = berzerkColor;
        }
    }

    public void OnCoinCollected(Character character)
    {
        isCoinCollected = true;

        if (onCoinDestroyed != null)
            onCoinDestroyed(this);
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isCoinCollected)
        {
           collision.GetComponent<Character>().CoinMissed();
        }
    }

    public void SetBerzerk(bool isBerzerk)
    {
        if (isBerzerk)
        {
            spriteRenderer.color = berzerkColor;
        }
        else
        {
            spriteRenderer.color = standardColor;
        }
    }

    public void OnDestroy()
    {
        if (onCoinDestroyed!= null)
            onCoinDestroyed(this);
    }
}
