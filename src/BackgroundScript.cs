/*
 * Drives the background Image by swapping between a normal and a berzerk sprite, and fires
 * Animator triggers for berzerk start and for low life.
 */
using UnityEngine.UI;

using UnityEngine;

public class BackgroundScript : MonoBehaviour
{
    [SerializeField]
    private Sprite NormalBg;

    [SerializeField]
    private Sprite BerzerkBg;

    [SerializeField]
    private Image FlashBg;

    private Image image;

    public Animator backgroundAnimator;

    public void Awake()
    {
        // Both lookups use this same object, so a backgroundAnimator assigned in the inspector is
        // replaced here.
        image = GetComponent<Image>();
        backgroundAnimator = GetComponent<Animator>();
    }

    public void SetBerzerkBackground(bool isBerzerk)
    {
        // Only entering berzerk fires a trigger, while leaving it just restores the normal sprite.
        if (isBerzerk)
        {
            image.sprite = BerzerkBg;
            backgroundAnimator.SetTrigger("onBerzerkStart");
        }       
        else
        {
            image.sprite = NormalBg;
        }
    }

    public void Flash()
    {
        backgroundAnimator.SetTrigger("LowLife");
    }
}
