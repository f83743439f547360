/*
 * Keeps a two-point line and a capsule collider stretched between two transforms every frame, so
 * the drawn line can also be hit by physics.
 */
using UnityEngine;

/// <summary>
/// A class that attach the line renderer and raycasting
/// </summary>
public class AttachLineRenderer : MonoBehaviour
{
    public Transform start;
    public Transform target;
    public float LineWidth;
    
    private LineRenderer line;
    private CapsuleCollider capsule;

	// Use this for initialization
	void Start ()
    {
        // Get the references
        line = GetComponent<LineRenderer>();
        capsule = gameObject.AddComponent<CapsuleCollider>();
        
        // Create the dynamic raycasting
        capsule.radius = LineWidth / 2;
        capsule.center = Vector3.zero;
        // Axis 2 is local Z, the axis LookAt turns toward start, so the capsule lies along the
        // line.
        capsule.direction = 2;
    }
	
	// Update is called once per frame
	void Update () 
    {
        line.SetPosition(0, start.position);
        line.SetPosition(1, target.position);

        // Centred on the midpoint: start (0,0,0) and target (4,0,0) give position (2,0,0) and
        // height 4.
        capsule.transform.position = start.position + (target.position - start.position) / 2;
        capsule.transform.LookAt(start.position);
        capsule.height = (target.position - start.position).magnitude;
    }
}
