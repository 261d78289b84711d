using UnityEngine;

/// <summary>
/// The player's ship. levelCheck holds the round state that GameManager and Enemy read, starting
/// at round 1. A and D move the ship left and right at movementSpeed, only while the game is
/// active.
/// </summary>
public class Player : MonoBehaviour
{
    public float levelCheck = 1;
    public float movementSpeed;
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
            if (Input.GetKey(KeyCode.A))
            {
                transform.Translate(Vector3.right * -movementSpeed * Time.deltaTime);
            }
            if (Input.GetKey(KeyCode.D))
            {
                transform.Translate(Vector3.right * movementSpeed * Time.deltaTime);
            }
        }
    }
}
