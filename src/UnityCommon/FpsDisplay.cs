/*
 * Shows the measured frame rate in the Text on the same object, refreshed every updateFrequency
 * seconds by a coroutine that runs until the object is disabled or destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace UnityCommon
{
    [RequireComponent(typeof(Text))]
    public class FpsDisplay : MonoBehaviour
    {
        private Text text;
        [SerializeField]
        private float updateFrequency = 1.0f;

        private void Awake()
        {
            text = GetComponent<Text>();
        }

        private void Start()
        {
            StartCoroutine(UpdateCounter());
        }

        private IEnumerator UpdateCounter()
        {
            // The wait is built once, so changing updateFrequency after Start has no effect.
            var cachedWait = new WaitForSeconds(updateFrequency);

            while (true)
            {
                var lastFrameCount = Time.frameCount;
                var lastTime = Time.realtimeSinceStartup;

                yield return cachedWait;

                // Real time is used, so Time.timeScale does not skew the reading; for example, 58
                // frames over 0.97 s shows as "60 FPS".
                var timeSpan = Time.realtimeSinceStartup - lastTime;
                var frameCount = Time.frameCount - lastFrameCount;

                text.text = string.Format("{0:0.} FPS", frameCount / timeSpan);
            }
        }
    }
}
