using System;
using UnityEngine;

public class SpikeScript : MonoBehaviour
{
    [SerializeField] private SpriteRenderer spriteRenderer = default;
    [SerializeField] private Sprite standardSprite = default;
    [SerializeField] private Sprite deathSprite = default;
    [SerializeField] private ParticleSystem PSystem = default;

    public static Action<SpikeScript> onSpikeDestroyed;

    private void Awake()
    {
    }

    /// <summary>
    /// During berzerk and for half a second after it the spike only plays particles and hides its
    /// sprite. Otherwise it kills the player, and isDead keeps Die from running twice.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            Character playerChara = collision.GetComponent<Character>();

            if (!Character.berzerkEnded)
            {
                PSystem.Play();
                spriteRenderer.sprite = null;
            }
            else
            {
                if (!playerChara.isDead)
                {
                    spriteRenderer.sprite = deathSprite;
                    // Detached so the parent's moves or destruction do not affect it during the
                    // three-second delay.
                    transform.SetParent(null);
                    Destroy(this.gameObject, 3f);
                    playerChara.Die();
                }
            }
        }
    }

    public void SetBerzerk(bool isBerzerk)
    {
    }

    /// <summary>
    /// Static event, raised on every destruction of any spike, including the timed one above.
    /// </summary>
    public void OnDestroy()
    {
        if (onSpikeDestroyed != null)
            onSpikeDestroyed(this);
    }
}
