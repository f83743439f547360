/*
 * Freezes the Enemy on this object for a duration and shows an ice particle parented to it, then
 * unfreezes the enemy and removes itself. SetInfor adds to the shared duration that the running
 * Freeze loop counts down each frame, so repeated freezes extend the current one. A death-event
 * listener, removed in OnDestroy, fades out the particle when this enemy dies.
 */
using UnityEngine;
using System.Collections;
using Sydelio.Common;

public class FreezeDebuff : MonoBehaviour
{
	[SerializeField]bool isRunning=false;

	Enemy enemy;
	ParticleSystem _particle=null;
	[SerializeField] float duration;
	IEnumerator onFreeze;

    private void Start()
    {
        EventDispatcher.AddListener(EventKey.OnEnemyDie, OnEnemyDie);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveListener(EventKey.OnEnemyDie, OnEnemyDie);
    }

    /// <summary>
    /// StartCoroutine on the stored enumerator resumes it from where it paused.
    /// </summary>
    void OnEnable()
	{
		if(duration>0)
		{
			StartCoroutine(onFreeze);
		}
	}

	void OnDisable()
	{
		if(duration>0)
		{
			StopCoroutine(onFreeze);
		}
	}

	public void SetInfor(float duration)
	{
		this.duration+=duration;
		if(!isRunning)
		{
			onFreeze = Freeze();
			StartCoroutine(onFreeze);
		}
	}

    private void OnEnemyDie(object value)
    {
        var enemyDie = value as Enemy;
        // enemy is set only once Freeze runs, so deaths before that never match.
        if (enemyDie != null && enemy == enemyDie)
        {
            if (_particle)
                Destroy(_particle.gameObject, 0.1f);
        }
    }

    IEnumerator Freeze()
	{
		isRunning=true;
        _particle = Global.Instance.PrefabCache.IceDebuff.Spawn(transform.position).GetComponent<ParticleSystem>();
		_particle.transform.parent=transform;
        // Resets scale and centres the child emitters on the enemy.
        _particle.transform.localScale = Vector3.one;
		for(int i=0;i<_particle.transform.childCount;i++)
		{
			_particle.transform.GetChild(i).localPosition=Vector3.zero;
		}
		enemy = transform.transform.GetComponent<Enemy>();
		enemy.FreezeMotion();
		// Counts down until duration drops below zero; 2 seconds at 60 fps takes about 120 frames.
		while(duration>=0) 
		{
			duration-=Time.deltaTime;
			yield return null;
		}
		enemy.UnfreezeMotion();

		if(_particle!=null)
		{
            DestroyImmediate(_particle.gameObject);
		}
		isRunning=false;
		DestroyImmediate(this);
	}
}
