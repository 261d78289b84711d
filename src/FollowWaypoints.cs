/*
 * Moves this object along a path supplied by the assigned Waypoints component, only while the game
 * manager reports play active. Each frame it steps toward the current target at moveSpeed units
 * per second and switches to the next waypoint once closer than distanceThreshold.
 */
using UnityEngine;

public class FollowWaypoints : MonoBehaviour
{
    [SerializeField]
    Waypoints waypoints;
    [SerializeField]
    private float moveSpeed = 5f;
    [SerializeField]
    private float distanceThreshold = 0.01f;
    Transform currentWaypoint;
    private GameManager gameManager;

    public bool findWaypoint;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // currentWaypoint is still null on this first call; the result becomes the start position
        // before the first target is taken.
        currentWaypoint = waypoints.GetNextWayPoint(currentWaypoint);
        transform.position = currentWaypoint.position;
        currentWaypoint = waypoints.GetNextWayPoint(currentWaypoint);
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.isGameActive == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, currentWaypoint.position, moveSpeed * Time.deltaTime);

            if (Vector3.Distance(transform.position, currentWaypoint.position) < distanceThreshold)
            {
                currentWaypoint = waypoints.GetNextWayPoint(currentWaypoint);
            }
        }
    }
}
