using UnityEngine;

/// <summary>
/// Instantiates its prefab at its own position every spawnInterval seconds of game time, but only
/// while the game is active.
/// </summary>
public class TimedSpawner : MonoBehaviour
{
    public GameObject prefab;
    public float spawnInterval = 3f;
    private float timer;
    private GameManager gameManager;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.isGameActive == true)
        {
            timer += Time.deltaTime;
            if (timer >= spawnInterval)
            {
                timer -= spawnInterval;
                Instantiate(prefab, transform.position, transform.rotation);
            }
        }
    }
}
