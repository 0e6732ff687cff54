/*
 * A collectible coin that, when a living player enters its trigger, bumps the character's coin
 * total, raises onCollected with that character, and destroys itself.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class CoinScript : MonoBehaviour
{
    public System.Action<Character> onCollected;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            Character character = collision.GetComponent<Character>();
            // A dead player passing through leaves the coin in place.
            if (!character.isDead)
            {
                character.coinsCollected++;

                if (onCollected != null)
                    onCollected(character);

                Destroy(this.gameObject);
            }               
        }
    }
}
