/*
 * Each physics step eases the camera toward the target in y only: posNoZ copies the target's z, so
 * z holds, and x is drawn toward offset.x.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public float interpVelocity;
    public float minDistance;
    public float followDistance;
    public GameObject target;
    public Vector3 offset;
    Vector3 targetPos;
    
    void Start()
    {
        targetPos = transform.position;
    }

    void FixedUpdate()
    {
        if (target)
        {
            Vector3 posNoZ = transform.position - offset;
            posNoZ.z = target.transform.position.z;

            Vector3 targetDirection = (target.transform.position - posNoZ);

            interpVelocity = targetDirection.magnitude * 5f;

            targetPos = transform.position - offset + (targetDirection.normalized * interpVelocity * Time.deltaTime);

            targetPos.x = 0;

            // At a 0.02 s step targetPos covers a tenth of the gap, and the lerp applies a quarter
            // of that, 2.5% per step.
            transform.position = Vector3.Lerp( transform.position, targetPos + offset, 0.25f);
        }
    }
}
