using UnityEngine;

public class EnemyRayCastPoint : MonoBehaviour
{
    public Transform lookAtTarget;
    // Start is called before the first frame update
    void Start()
    {
        // Needs an EnemyController in a parent whose playerTransform is already set.
        lookAtTarget = GetComponentInParent<EnemyController>().playerTransform;
    }

    // Update is called once per frame
    void Update()
    {
        // Aims one unit above the player's pivot.
        transform.LookAt(lookAtTarget.position + new Vector3(0, 1f, 0));        
    }
}
