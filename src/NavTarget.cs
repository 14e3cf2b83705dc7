using UnityEngine;
using UnityEngine.AI;

public class NavTarget : MonoBehaviour
{

    public Transform target;
    private NavMeshAgent nav;

    // Use this for initialization
    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
    }

	// Update is called once per frame
	void Update () {
        // Runs every frame; target must be assigned before the first frame.
        nav.SetDestination(target.position);
	}
}
