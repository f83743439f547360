/*
 * Damages the Enemy on this object at a fixed interval and attaches a bleeding particle effect to
 * it. SetInfor starts the tick coroutine. A duration of -1 keeps it ticking while the object stays
 * active in the hierarchy. When the loop ends, the particle object and this component are
 * destroyed at once.
 */
using System.Collections;

using UnityEngine;

public class BleedingDebuff : MonoBehaviour
{
  float _duration;
  bool _started;
  GameObject _particleGameobject = null;
  ParticleSystem _particle = null;
  Coroutine _bleedingRoutine = null;

  public BleedingDebuff() {

  }

  public void SetInfor(float duration, float rate, float hpPerRate)
  {
    Reset();
    _bleedingRoutine = StartCoroutine(OnBleeding(duration, rate, hpPerRate));
  }

  void Reset()
  {
    if (_particleGameobject)
    {
      Destroy(_particleGameobject.gameObject, 0.1f);
      _particleGameobject = null;
      _particle = null;
    }
    EndOnBleeding();
  }

  public void EndOnBleeding()
  {
    if (_bleedingRoutine != null)
    {
      StopCoroutine(_bleedingRoutine);
      _bleedingRoutine = null;
    }
  }

  IEnumerator OnBleeding(float duration, float rate, float hpPerRate)
  {
    // Spawns and parents the particle only when none is held, otherwise reusing it.
    if (_particleGameobject == null)
    {
      _particleGameobject = Global.Instance.PrefabCache.BleedingDebuff.Spawn(transform.position);
      _particleGameobject.transform.parent = transform;
      _particle = _particleGameobject.GetComponent<ParticleSystem>();
    }

    // The Enemy component must sit on this same object.
    var enemy = transform.transform.GetComponent<Enemy>();

    float timer = 0f;
    while ((timer < duration || duration == -1) && gameObject.activeInHierarchy && gameObject != null)
    {
      if (_particle != null)
      {
        _particleGameobject.GetComponent<ParticleSystem>().Play();
      }
      enemy.TakeDamage(hpPerRate, DamageTextType.Normal, false);
      // With duration 3 and rate 0.5, ticks land at timer 0, 0.5 up to 2.5, so there are six hits
      // of hpPerRate.
      timer += rate;
      yield return Yielder.Get(rate);
    }

    if (gameObject == null)
    {
      yield break;
    }
    DestroyImmediate(_particleGameobject.gameObject);
    DestroyImmediate(this);
  }
}
