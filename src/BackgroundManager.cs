/*
 * Keeps one background prefab spawned under this object and picks it by game mode and by current
 * zone or mini-mode level. Each spawn method compares the requested path with _currentPath. On a
 * match it deactivates the current instance. Otherwise it calls ReleaseBackground, which clears
 * children, resets the path, unloads unused assets and forces a garbage collection, and then
 * spawns the prefab from the prefab cache.
 */
using UnityEngine;
using System;
using Sydelio.Common;

public class BackgroundManager : MonoBehaviour
{
    GameObject _currentBG;

    /// <summary>
    /// Zone n uses index n - 1, so zone 1 maps to Z1BG.
    /// </summary>
    string[] _zonePath = { "Z1BG", "Z2BG", "Z3BG", "Z4BG", "Z5BG" };
    /// <summary>
    /// Mini-mode level n uses index n - 1.
    /// </summary>
    string[] _minimodePath = { "MINI1BG", "Z4BG", "Z3BG" };

    string _currentPath = string.Empty;

    public void UpdateIngameBackground()
    {
        // Tutorial always uses the zone 1 background, and Normal and Special modes share the zone
        // backgrounds; any other mode spawns nothing.
        switch (GameManager.Instance.gameMode)
        {
            case GameMode.Tutorial:
                SpawnBGForTutorial();
                break;
            case GameMode.NormalMode:
                SpawnBGForZone(PrefData.CurrentZone);
                break;
            case GameMode.SpecialMode:
                SpawnBGForZone(PrefData.CurrentZone);
                break;
            case GameMode.MiniMode:
                SpawnBGForMinimode();
                break;
        }
    }

    public void ReleaseBackground()
    {
        transform.ClearChilds();
        _currentPath = string.Empty;
        _currentBG = null;
        // Frees assets that nothing references any more once the children are cleared; GC.Collect
        // then runs a full managed collection.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    #region SPAWN_BG
    void SpawnBGForTutorial()
    {
        if (_currentPath.Equals(_zonePath[0]))
        {
            _currentBG.SetActive(false);
        }
        else
        {
            _currentPath = _zonePath[0];
            ReleaseBackground();
            GameObject prefab = Global.Instance.PrefabCache.GetPrefab(Global.Instance.PrefabCache.Backgrounds, _zonePath[0]);
            // A missing prefab leaves nothing spawned and _currentBG null.
            if (!prefab)
            {
                return;
            }
            _currentBG = prefab.Spawn(transform);
        }
    }

    void SpawnBGForZone(int zone, Vector3 pos = default(Vector3))
    {
        // A zone above the number of cached backgrounds spawns nothing; zero or negative zones
        // fall back to zone 1, so zone 0 loads Z1BG.
        if (zone > Global.Instance.PrefabCache.Backgrounds.Length)
        {
            return;
        }

        if (zone <= 0)
        {
            zone = 1;
        }
        
        if (_currentPath.Equals(_zonePath[zone - 1]))
        {
            _currentBG.SetActive(false);
        }
        else
        {
            _currentPath = _zonePath[zone - 1];
            ReleaseBackground();
            GameObject prefab = Global.Instance.PrefabCache.GetPrefab(Global.Instance.PrefabCache.Backgrounds, _zonePath[zone - 1]);
            if (!prefab)
            {
                return;
            }
            _currentBG = prefab.Spawn(transform, pos);
        }
    }

    void SpawnBGForMinimode()
    {
        // Levels outside 1 to 3 fall outside this array and throw IndexOutOfRangeException.
        var path = _minimodePath[GameManager.Instance.CurrentLevel - 1]; ;
        if (_currentPath.Equals(path))
        {
            _currentBG.SetActive(false);
        }
        else
        {
            _currentPath = path;
            ReleaseBackground();
            GameObject prefab = Global.Instance.PrefabCache.GetPrefab(Global.Instance.PrefabCache.Backgrounds, path);
            if (!prefab)
            {
                return;
            }
            _currentBG = prefab.Spawn(transform, Vector3.zero);
        }
    }
    #endregion
}
