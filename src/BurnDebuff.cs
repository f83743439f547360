/*
 * Burns the Enemy on this object, dealing hpPerRate damage every rate seconds while a burn
 * particle is attached. OnEnable and OnDisable resume and pause the stored coroutine when the
 * object is toggled.
 */
using System.Collections;

using UnityEngine;

public class BurnDebuff : MonoBehaviour
{
  bool isRunning;
  [SerializeField] float duration;
  bool _started;
  IEnumerator onBurn;
  GameObject _particle = null;

  public BurnDebuff() {

  }

  void OnEnable()
  {
    if (duration > 0)
    {
      StartCoroutine(onBurn);
    }
  }

  void OnDisable()
  {
    if (duration > 0)
    {
      StopCoroutine(onBurn);
    }
  }

  public void SetInfor(float duration, float rate, float hpPerRate)
  {
    // Calling again while burning only extends the running loop: a 2 s burn plus 1 s more gives 3
    // s, while the new rate and damage are ignored.
    this.duration += duration;
    if (!isRunning)
    {
      onBurn = OnBurn(rate, hpPerRate);
      StartCoroutine(onBurn);
    }
  }

  IEnumerator OnBurn(float rate, float hpPerRate)
  {
    isRunning = true;
    if (_particle == null)
    {
      _particle = Global.Instance.PrefabCache.BurnDebuff.Spawn(transform.position);
      _particle.transform.parent = transform;
    }
    var enemy = transform.transform.GetComponent<Enemy>();

    var timer = 0f;
    while (timer < duration)
    {
      enemy.TakeDamage(hpPerRate, DamageTextType.Normal, false);
      timer += rate;
      yield return Yielder.Get(rate);
    }

    if (_particle != null)
    {
      DestroyImmediate(_particle.gameObject);
    }
    isRunning = false;
    DestroyImmediate(this);
  }
}
