using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved progress. A first start owns and selects skin 0 of each kind.
/// </summary>
[Serializable]
public class GameDatas
{
    private const string SaveKey = "GameDatas";

    public int coins;
    public int selectedWheelId;
    public int selectedTrailId;
    public int selectedHeroId;
    public List<int> unlockedWheelSkins = new List<int> { 0 };
    public List<int> unlockedTrailSkins = new List<int> { 0 };
    public List<int> unlockedHeroSkins = new List<int> { 0 };

    public int unlockedWheelSkinCount { get { return unlockedWheelSkins.Count; } }
    public int unlockedTrailSkinCount { get { return unlockedTrailSkins.Count; } }
    public int unlockedHeroSkinCount { get { return unlockedHeroSkins.Count; } }

    public bool IsWheelSkinUnlocked(int id) { return unlockedWheelSkins.Contains(id); }
    public bool IsTrailSkinUnlocked(int id) { return unlockedTrailSkins.Contains(id); }
    public bool IsHeroSkinUnlocked(int id) { return unlockedHeroSkins.Contains(id); }

    public void UnlockWheelSkin(int id) { unlockedWheelSkins.Add(id); }
    public void UnlockTrailSkin(int id) { unlockedTrailSkins.Add(id); }
    public void UnlockHeroSkin(int id) { unlockedHeroSkins.Add(id); }

    public void SaveDatas()
    {
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    public static GameDatas LoadDatas()
    {
        return PlayerPrefs.HasKey(SaveKey) ? JsonUtility.FromJson<GameDatas>(PlayerPrefs.GetString(SaveKey)) : new GameDatas();
    }
}
