/*
 * After each camera render, copies the screen into a temporary render texture and passes it to the
 * material as _ScreenTex.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GrabScreenTexture : MonoBehaviour
{
    public Material mat;
    RenderTexture rt;
	// Use this for initialization
	void Start () {
		
	}
	
    public void OnPostRender() {
        if (rt != null) RenderTexture.ReleaseTemporary(rt);
        rt = RenderTexture.GetTemporary(Screen.width, Screen.height,0);
        Graphics.Blit (null, rt);
        mat.SetTexture("_ScreenTex", rt);
    }

    void OnDestroy() {
        if (rt != null) {
            RenderTexture.ReleaseTemporary(rt);
            rt = null;
        }
    }
}
