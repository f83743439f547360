/*
 * A damage area that pulses its box collider once and activates its spawners one by one. DoAreaBox
 * keeps the box off for delayDamageTime, turns it on for 0.1 s, then turns it off again.
 * DoRandomSpawner picks a random remaining spawner, activates it, removes it from the list, and
 * repeats every 0.2 s until the list is empty. With RunWhenStart set, the object recycles after
 * timeToDestroy seconds and stops both coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwordAreaEffect : MonoBehaviour {
    public float delayDamageTime = 0.5f;
    public float timeToDestroy = 5.0f;
    public BoxCollider2D areaBox;
    private List<int> ListInt = new List<int>() { 0, 1, 2, 3, 4 };
    public bool RunWhenStart = true;
    public List<GameObject> ListSpawner;
    private static UnityEngine.Random rnd = new UnityEngine.Random();


    void Start() {
        areaBox.enabled = false;
        StartCoroutine(DoAreaBox());
        StartCoroutine(DoRandomSpawner());

        if (RunWhenStart)
            Invoke("destroyMe", timeToDestroy);
    }

    IEnumerator DoAreaBox() {
        areaBox.enabled = false;
        yield return new WaitForSeconds(delayDamageTime);
        areaBox.enabled = true;
        yield return new WaitForSeconds(0.1f);
        areaBox.enabled = false;
    }

    IEnumerator DoRandomSpawner() {
        if (ListSpawner.Count != 0) {
            // The int overload of Range excludes its maximum, so the index always falls inside the
            // list.
            var spawner = ListSpawner[UnityEngine.Random.Range(0, ListSpawner.Count)];
            spawner.SetActive(true);
            // Removing the spawner stops it from being picked twice; nothing here refills the
            // list.
            ListSpawner.Remove(spawner);
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(DoRandomSpawner());
        }
    }

    void destroyMe() {
        StopAllCoroutines();
        this.Recycle();
    }


}
