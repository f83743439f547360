/*
 * Replaces the mesh's _MainTex with the given texture through a MaterialPropertyBlock, leaving the
 * shared material unchanged.
 */
using UnityEngine;

public class DemoSpineTexture : MonoBehaviour {
	public Texture2D texture;

	void Start () {
		var meshRenderer = GetComponent<MeshRenderer>();
		var block = new MaterialPropertyBlock();
		block.SetTexture("_MainTex", texture);
		meshRenderer.SetPropertyBlock(block);
	}

	void Update () {
	
	}
}
