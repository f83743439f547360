/*
 * Singleton that spawns visual effect prefabs at world positions with Spawn. Hit and blood effects
 * are started through their HitEffect or HitBloodEffect components, which play and then recycle
 * themselves after a delay. The first instance registers as Instance in Awake, and later
 * duplicates destroy their GameObject.
 */
using System;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager Instance { get; private set; }

    [Header("Hit EF Prefabs")]
    [SerializeField]
    private GameObject _enemyHitEffect;

    [SerializeField]
    private GameObject _enemyBloodEffect;
    
    [SerializeField]
    private GameObject _enemyS18Effect;

    [SerializeField]
    private GameObject _appearEFPrefab;

    private void Awake()
    {
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    public void ShowAppearEffect(Vector3 position)
    {
        _appearEFPrefab.Spawn(position);
    }

    public void ShowHitEffect(Vector3 position)
    {
        var go = _enemyHitEffect.Spawn(position);
        var hitEffect = go.GetComponent<HitEffect>();
        hitEffect.Show();
    }

    /// <summary>
    /// scale is applied only when it differs from Vector3.one component by component; otherwise the
    /// spawned object's scale is left as it is.
    /// </summary>
    public void ShowHitBloodEffect(Vector3 position, Vector3 scale)
    {
        var go = _enemyBloodEffect.Spawn(position);
        if (!scale.Equals(Vector3.one))
        {
            go.transform.localScale = scale;
        }
        var effect = go.GetComponent<HitBloodEffect>();
        effect.Show();
    }
}
