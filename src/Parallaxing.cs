/*
 * Shifts each listed background horizontally against the main camera's movement, in proportion to
 * its depth. Start overwrites the Inspector parallaxScales with one value per background, so the
 * backgrounds array must be filled before Start and keep its length afterwards. Each frame scales
 * the camera's x change and eases every background toward the shifted position.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour {
    public Transform[] backgrounds;				// array (list) of all the back and foregrounds to be parallaxed
    public float[] parallaxScales;              // the proportion of the cameras movement to move the backtrounds by
    public float smoothing = 1f;                // how smooth the parallax is going to be. Make sure to set this above 0
    private Transform cam;                        // reference to the main cameras transform
    private Vector3 previousCamPos;             // the position of the camera in the previous frame

    public Parallaxing () {

    }

    /// <summary>
    /// Camera.main must exist when Awake runs, or the lookup throws.
    /// </summary>
    void Awake () {
        // set up the camera reference
        cam = Camera.main.transform;
    }

    void Start () {
        // the previous frame had the current frame's camera position
        previousCamPos = cam.position;

        // assigning coresponding parallax scales
        parallaxScales = new float[backgrounds.Length];
        for (int i = 0; i < backgrounds.Length; i++) {
            // A background at z = 5 gets scale -5, so a camera step of +1 on x moves its target
            // +5; at z = -2 the scale is 2 and the target moves -2.
            parallaxScales[i] = backgrounds[i].position.z * -1;
        }
    }

    /// <summary>
    /// Lerp clamps smoothing * deltaTime to at most 1; with smoothing 1 at 60 fps each frame closes
    /// about 1/60 of the gap.
    /// </summary>
    void Update () {
        // for each background
        // ReSharper disable once ForCanBeConvertedToForeach
        for (var i = 0; i < backgrounds.Length; i++) {
            // the parallax is the opposite of the camera movement becuase the previous frame multiplied by the scale
            var parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];
            // set a target x position which is the current position plus the parallax
            var backgroundTargetPosX = backgrounds[i].position.x + parallax;

            // create a target position which is the background's current position with it's target x position
            var backgroundTargetPos = new Vector3 (backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);

            //fade between current position and target position using lerp
            backgrounds[i].position = Vector3.Lerp (backgrounds[i].position,
                                                    backgroundTargetPos,
                                                    smoothing * Time.deltaTime);
        }

        // set the previousCamPos to the camera's position at the end of the frame
        previousCamPos = cam.position;
    }
}
