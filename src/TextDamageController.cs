/*
 * Shows a burst of damage numbers above a target. ShowDamage starts a coroutine that spawns one
 * pooled text prefab per damage, choosing crit, normal or passive by the matching entry in crits.
 * Each prefab is positioned relative to the target and moved under the shared text area. Spawns
 * are 0.1 seconds apart, and shorter animation delays apply to later entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TextDamageController : MonoBehaviour
{
    public static TextDamageController instance
    {
        get; private set;
    }

    private void Awake()
    {
        // Each new instance replaces the static reference in Awake.
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnText()
    {

    }
    
    public void ShowDamage(float[] damages, DamageTextType[] crits, Transform trans, Vector3 scale)
    {
        StartCoroutine(TakeDamageTextEffect(damages, crits, trans, scale));
    }

    static IEnumerator TakeDamageTextEffect(float[] damages, DamageTextType[] crits, Transform trans, Vector3 scale)
    {
        if (trans != null)
        {
            // crits must be at least as long as damages. The loop ends early if the target is
            // destroyed, because a destroyed Unity object compares equal to null.
            for (int i = 0; i < damages.Length && trans != null; i++)
            {
                if (crits[i] == DamageTextType.Crit)
                {
                    // Odd indices shift right by 0.4. The first entry sits at height 2.2, and each
                    // later one at 2 + i. Example: entry 3 spawns at (0.4, 5, z - 0.3) and gets an
                    // animation delay of 0.3 / 4 = 0.075.
                    var xPos2 = i == 0 ? 0 : (i % 2 != 0 ? 0.4f : 0);
                    var yPos2 = i > 0 ? 2 + i : 2.2f;
                    var zPos = trans.position.z - 0.1f * i;

                    var go = Global.Instance.PrefabCache.EnemyDamageCritTextEffect.Spawn(trans, new Vector3(xPos2, yPos2, zPos));
                    go.GetComponent<TextDamage>().init((int)damages[i], 0.3f / (i + 1), scale, false);
                    go.name = "Crit damage text 1";
                    // After it is spawned under the target, the prefab is moved to the shared text
                    // area so it no longer follows the target.
                    go.transform.parent = GameManager.Instance.TextEffectAreaTran;
                }
                else if (crits[i] == DamageTextType.Normal)
                {
                    var xPos2 = i == 0 ? 0 : (i % 2 != 0 ? 0.4f : 0);
                    var yPos2 = i > 0 ? 2 + i : 2.2f;
                    var zPos = trans.position.z - 0.1f * i;

                    var go = Global.Instance.PrefabCache.EnemyDamageTextEffect.Spawn(trans, new Vector3(xPos2, yPos2, zPos));
                    go.GetComponent<TextDamage>().init((int)damages[i], 0.3f / (i + 1), scale, false);
                    go.name = "Normal damage text";
                    go.transform.parent = GameManager.Instance.TextEffectAreaTran;
                    go.transform.localScale = scale;
                }
                else if (crits[i] == DamageTextType.Passive)
                {
                    var xPos2 = i == 0 ? 0 : (i % 2 != 0 ? 0.4f : 0);
                    var yPos2 = i > 0 ? 2 + i : 2.2f;
                    var zPos = trans.position.z - 0.1f * i;

                    // Passive text spawns 1.5 units higher than the other types and passes isTop,
                    // so a single-digit passive value draws above other digits.
                    var go = Global.Instance.PrefabCache.EnemyDamagePassiveTextEffect.Spawn(trans, new Vector3(xPos2, yPos2 + 1.5f, zPos));
                    go.GetComponent<TextDamage>().init((int)damages[i], 0.3f / (i + 1), scale, true);
                    go.name = "Passive damage text";
                    go.transform.parent = GameManager.Instance.TextEffectAreaTran;
                    go.transform.localScale = scale;
                }
                // Entries with any other type spawn nothing but still wait 0.1 seconds.
                yield return new WaitForSeconds(0.1f);
            }
        }
    }
}
