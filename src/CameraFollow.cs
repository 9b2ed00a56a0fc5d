/*
 * Each frame eases the camera toward the target's position plus a fixed offset.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float smoothTime = 1;

    [SerializeField]
    private Transform target;
    [SerializeField]
    private Vector3 offset;

    /// <summary>
    /// SmoothDamp reads and updates this every frame, so it has to persist between frames.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    private void Update() 
    {
        //get position 
        Vector3 targetPosition = target.position + offset;

        //set position
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref velocity, smoothTime);
    }

}
