/*
 * MonoBehaviour whose Start and Update bodies are empty, so it adds nothing.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryStoryContent : MonoBehaviour {
    private void Start() {
    }

    private void Update() {
    }
}
