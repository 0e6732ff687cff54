using System;
using UnityEngine;

/// <summary>
/// The skins on sale: each sprite or material array pairs with the colour array of the same index.
/// </summary>
[Serializable]
public class GameAssets
{
    public Sprite[] WheelSkinSprites;
    public Color[] WheelSkinSpritesColor;
    public Material[] trailMaterial;
    public Color[] trailMaterialColor;
    public Sprite[] HeroSkinSprite;
    public Color[] HeroSkinSpritesColor;
}
