/*
 * Links berzerk coins into a chain in which each link watches its coin and draws a line to the
 * next link's coin. When the player leaves a link's trigger without collecting, that link fails
 * itself and every following link. Collecting the coin of the last link, the one with no next,
 * starts berzerk on the character.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class BerzerkCoinScript : MonoBehaviour
{
    [SerializeField]
    private LineRenderer berzerkLine;

    [SerializeField]
    private CoinScript berzerkCoin;
    public Color hexNormalCoin;

    private bool isCoinCollected;

    public BerzerkCoinScript nextBerzerkCoinParent;
    /// <summary>
    /// Setting this draws the line from this coin to the next link's coin, and the value must not
    /// be null because it is dereferenced. Writing the public field directly skips the line.
    /// </summary>
    public BerzerkCoinScript NextBerzerkCoinParent
    {
        get
        {
            return nextBerzerkCoinParent;
        }
        set
        {
            nextBerzerkCoinParent = value;

            berzerkLine.enabled = true;
            berzerkLine.SetPosition(0, berzerkCoin.transform.position);
            berzerkLine.SetPosition(1, nextBerzerkCoinParent.berzerkCoin.transform.position);
        }
    }
    public void Awake()
    {
        berzerkLine = GetComponent<LineRenderer>();
    }

    public void Start()
    {
        berzerkCoin.onCollected += OnCoinCollected;
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !isCoinCollected)
        {
            Fail();
        }
    }

    public void OnCoinCollected(Character character)
    {
        isCoinCollected = true;

        berzerkLine.enabled = false;

        if(nextBerzerkCoinParent == null)
        {
            character.StartBerzerk();
        }
    }

    public void Fail()
    {
        berzerkCoin.GetComponent<SpriteRenderer>().color = hexNormalCoin;
        // Reparenting the coin first keeps it alive when this object is destroyed below, and
        // unsubscribing stops a later collection from starting berzerk.
        berzerkCoin.transform.parent = transform.parent;
        berzerkCoin.onCollected -= OnCoinCollected;

        // Unity's null check also treats a destroyed link as absent, which ends the cascade.
        if (nextBerzerkCoinParent)
        {
            nextBerzerkCoinParent.Fail();
        }
        
        Destroy(this.gameObject);
    }
}
