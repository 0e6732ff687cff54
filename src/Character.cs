/*
 * Controls the player, flipping between two lateral positions on click and applying the selected
 * wheel, hero and trail skins from GameManager. It also tracks coins and switches berzerk mode on
 * and off. Death hides the graphics, stops the trail's CameraScript from following, notifies onDie
 * unless in berzerk, and revives the player two seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Character : MonoBehaviour
{
    [SerializeField]
    private SplineWalker splinewalker;

    [SerializeField]
    private TrailRenderer trail;

    [SerializeField]
    private Material berzerkTrail;

    [SerializeField]
    private ParticleSystem berzerkParticle;

    [SerializeField]
    private Material standardTrail;

    [SerializeField]
    private GameObject Graphics;

    [SerializeField]
    private ParticleSystem DeathParticle;

    [SerializeField]
    private Color BerzerkColor;

    [SerializeField]
    private SpriteRenderer wheelSpriteRenderer;

    [SerializeField]
    private SpriteRenderer HeroSpriteRenderer;


    public System.Action onDie;

    /// <summary>
    /// This is static, so every Character and any other reader, such as CoinParentScript, share one
    /// berzerk state.
    /// </summary>
    public static bool isBerzerk;
    public System.Action onBerzerkStart;
    public System.Action onBerzerkEnd;

    public System.Action<int> onCoinCollected;

    /// <summary>
    /// Reads and writes the coin total in GameManager.datas, so every set, including the increment
    /// in CoinScript, also raises onCoinCollected with the new total.
    /// </summary>
    public int coinsCollected
    {
        get
        {
            return GameManager.datas.coins;
        }
        set
        {
            GameManager.datas.coins = value;
            if(onCoinCollected!= null)
            {
                onCoinCollected(value);
            }

        }
    }
    /// <summary>
    /// Stays false from StartBerzerk until half a second after StopBerzerk, through the EndBerzerk
    /// coroutine.
    /// </summary>
    public static bool berzerkEnded = true;
    public int countCoins = 0;

    /// <summary>
    /// target is the local x the character eases toward; Awake takes it from the starting position
    /// and Click negates it.
    /// </summary>
    private float target;
    private float current;

    public bool isDead;
    internal bool hasControl = true;

    public void InitTrail()
    {
        // The trail object is deactivated while it is moved to the character, then activated
        // again.
        trail.gameObject.SetActive(false);
        trail.transform.position = transform.position;
        trail.gameObject.SetActive(true);
    }
    
    private void Awake()
    {
        target = transform.localPosition.x;
        trail.material = standardTrail;
        berzerkParticle.Stop();
    }

    private void Start()
    {
        ChangeWheel();
        ChangeHero();
        ChangeTrail();
    }

    public void ChangeWheel()
    {
        // The selected ids must be valid indexes into the matching sprite and color arrays in
        // GameManager.assets.
        wheelSpriteRenderer.sprite = GameManager.assets.WheelSkinSprites[GameManager.datas.selectedWheelId];
        wheelSpriteRenderer.color = GameManager.assets.WheelSkinSpritesColor[GameManager.datas.selectedWheelId];
    }

    public void ChangeHero()
    {
        HeroSpriteRenderer.sprite = GameManager.assets.HeroSkinSprite[GameManager.datas.selectedHeroId];
        HeroSpriteRenderer.color = GameManager.assets.HeroSkinSpritesColor[GameManager.datas.selectedHeroId];
    }

    public void ChangeTrail()
    {
        // This changes the tint on the shared material asset itself, which the trail then wears and
        // returns to after berzerk.
        Material mat = GameManager.assets.trailMaterial[GameManager.datas.selectedTrailId];
        mat.SetColor("_TintColor", GameManager.assets.trailMaterialColor[GameManager.datas.selectedTrailId]);
        // standardTrail now holds the selected material, so StopBerzerk restores the chosen skin
        // rather than the inspector default.
        trail.sharedMaterial = standardTrail = mat;
    }

    IEnumerator Dead(float waitTime){
     yield return new WaitForSeconds(waitTime);
     Revive();
    }

    public void Revive()
    {
        isDead = false;
        Graphics.SetActive(true);
        InitTrail();
        trail.GetComponent<CameraScript>().follow = true;
    }

    public void Die()
    {
        DeathParticle.Play();
        Graphics.SetActive(false);
        trail.GetComponent<CameraScript>().follow = false;
        countCoins = 0;
        isDead = true;

        // Death during berzerk skips onDie, yet the revive coroutine below still runs.
        if (!isBerzerk && onDie != null)
        {
            onDie();
        }

        StartCoroutine(Dead(2));
    }

    void Update()
    {
        // Eases x toward target at twice the walker's target speed per second, so with speed 5 and
        // delta 0.02 it covers 20% of the gap each frame. y is pinned to 0.
        current = Mathf.Lerp(transform.localPosition.x,target, Time.deltaTime*splinewalker.targetSpeed*2);
        transform.localPosition = new Vector2(current, 0);

    }

    public void Click()
    {
        // Mirroring the x scale and negating target move the character to the opposite side, but
        // only while a game is playing.
        if (GameManager.isPlaying) {
            Vector3 scale = transform.localScale;
            scale.x = -scale.x;
            transform.localScale = scale;
            target = -target;
        }
    }

    public void CoinMissed()
    {
    }

    public void StartBerzerk()
    {
        isBerzerk = true;
        berzerkEnded = false;
        trail.material = berzerkTrail;
        berzerkParticle.Play();
        // Berzerk runs at 1.5 times the configured base speed, and StopBerzerk restores the base
        // value.
        splinewalker.baseSpeed = ConfigScript.BaseSpeed * 1.5f;
        wheelSpriteRenderer.color = BerzerkColor;
        if(onBerzerkStart != null)
            onBerzerkStart();
    }

    IEnumerator EndBerzerk()
    {
        yield return new WaitForSeconds(0.5f);
        berzerkEnded = true;
    }

    public void StopBerzerk()
    {
        isBerzerk = false;
        trail.material = standardTrail;
        berzerkParticle.Stop();
        splinewalker.baseSpeed = ConfigScript.BaseSpeed;
        wheelSpriteRenderer.color = GameManager.assets.WheelSkinSpritesColor[GameManager.datas.selectedWheelId];
        if(onBerzerkEnd!= null)
        onBerzerkEnd();
        // Starting a coroutine this way needs the method name as a string, and nameof keeps it
        // matched to the method.
        StartCoroutine(nameof(EndBerzerk));
    }
}
