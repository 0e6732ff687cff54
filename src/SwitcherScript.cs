/*
 * When a Player-tagged collider enters the trigger, calls Click on its Character and fires the
 * animator's Activate trigger.
 */
using UnityEngine;

public class SwitcherScript : MonoBehaviour
{
    Animator switcherAnimator;

    private void Awake()
    {
        switcherAnimator = GetComponent<Animator>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            collision.GetComponent<Character>().Click();
            switcherAnimator.SetTrigger("Activate");
        }
    }
}
