/*
 * Drives spawned enemies by the clone's name, reading the player's levelCheck and the game
 * manager's active flag every frame. While play is active, blobs fall and UFOs fly left, spin and
 * run a beam animation, each removed past an edge; while inactive, the rigidbody is fully frozen.
 * A player bullet hit adds difficulty-scaled points to the manager's counters, removes the two
 * assigned objects and the bullet, and plays effects. Touching a level object deducts points and
 * destroys the enemy. Objects named GameManager and Player must exist when Start runs.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    private Rigidbody enemyRB;
    private Player player;
    private GameManager gameManager;
    private Animator animator;
    public ParticleSystem particles;
    public GameObject gameObject01;
    public GameObject gameObject02;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        enemyRB = GetComponent<Rigidbody>();
        audioSource = GetComponent<AudioSource>();
        player = GameObject.Find("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame, so any other change to this source's volume lasts only until the next
        // Update.
        audioSource.volume = 0.5f;
        if (gameManager.isGameActive == true)
        {
            // Clearing all constraints and then locking only rotation removes the position freeze
            // applied while play is inactive, so the rigidbody can move again.
            enemyRB.constraints = RigidbodyConstraints.None;
            enemyRB.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            if (gameObject.name == "AlienBlob(Clone)")
            {
                // Velocity is a speed factor multiplied by frame time: at 60 fps, -200 × 0.0167
                // gives about -3.3 units per second downward. Every level band sets the same
                // value; with levelCheck below 1 no band runs and velocity is left unchanged.
                if (player.levelCheck >= 1.0f && player.levelCheck < 2.0f)
                {
                    enemyRB.velocity = new Vector3(0, -200f * Time.deltaTime, 0);
                }
                if (player.levelCheck >= 2.0f && player.levelCheck < 3.0f)
                {
                    enemyRB.velocity = new Vector3(0, -200f * Time.deltaTime, 0);
                }
                if (player.levelCheck >= 3.0f && player.levelCheck < 4.0f)
                {
                    enemyRB.velocity = new Vector3(0, -200f * Time.deltaTime, 0);
                }
                if (player.levelCheck >= 4.0f && player.levelCheck < 5.0f)
                {
                    enemyRB.velocity = new Vector3(0, -200f * Time.deltaTime, 0);
                }
                if (player.levelCheck >= 5.0f)
                {
                    enemyRB.velocity = new Vector3(0, -200f * Time.deltaTime, 0);
                }

                if (transform.position.y <= -2)
                {
                    Destroy(gameObject);
                }
            }

            if (gameObject.name == "UFO(Clone)")
            {
                // Each band adds 100 to the speed factor and moves the removal edge further left.
                // At level 3.x and 60 fps, -400 × 0.0167 gives about -6.7 units per second, with
                // removal at x = -14 or less.
                if (player.levelCheck >= 1.0f && player.levelCheck < 2.0f)
                {
                    enemyRB.velocity = new Vector3(-200f * Time.deltaTime, 0, 0);

                    if (transform.position.x <= -10)
                    {
                        Destroy(gameObject);
                    }
                }
                if (player.levelCheck >= 2.0f && player.levelCheck < 3.0f)
                {
                    enemyRB.velocity = new Vector3(-300f * Time.deltaTime, 0, 0);

                    if (transform.position.x <= -12)
                    {
                        Destroy(gameObject);
                    }
                }
                if (player.levelCheck >= 3.0f && player.levelCheck < 4.0f)
                {
                    enemyRB.velocity = new Vector3(-400f * Time.deltaTime, 0, 0);

                    if (transform.position.x <= -14)
                    {
                        Destroy(gameObject);
                    }
                }
                if (player.levelCheck >= 4.0f && player.levelCheck < 5.0f)
                {
                    enemyRB.velocity = new Vector3(-500f * Time.deltaTime, 0, 0);

                    if (transform.position.x <= -16)
                    {
                        Destroy(gameObject);
                    }
                }
                if (player.levelCheck >= 5.0f)
                {
                    enemyRB.velocity = new Vector3(-600f * Time.deltaTime, 0, 0);

                    if (transform.position.x <= -19)
                    {
                        Destroy(gameObject);
                    }
                }
                // Spins 1000 degrees per second about Y; the Animator is fetched on every frame
                // before the beam flag is set.
                transform.Rotate(new Vector3(0, 1000 * Time.deltaTime, 0));
                animator = GetComponent<Animator>();
                animator.SetBool("isBeamActive", true);
            }
        }

        if (gameManager.isGameActive == false)
        {
            // Freezing every axis holds enemies in place while paused or between rounds, until the
            // active branch above clears it again.
            enemyRB.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        // Example: at difficulty 2 a UFO adds 20 to each counter and a blob adds 10. The enemy
        // itself is not destroyed here; only gameObject01, gameObject02 and the bullet are, while
        // particles and sound play on this object.
        if (other.gameObject.name == "Bullet(Clone)")
        {
            if(gameObject.name == "UFO(Clone)")
            {
                gameManager.score += 10 * gameManager.difficulty;
                gameManager.totalPoints += 10 * gameManager.difficulty;
                gameManager.upgradePoints += 10 * gameManager.difficulty;
            } 
            if(gameObject.name == "AlienBlob(Clone)")
            {
                gameManager.score += 5 * gameManager.difficulty;
                gameManager.totalPoints += 5 * gameManager.difficulty;
                gameManager.upgradePoints += 5 * gameManager.difficulty;
            }

            
            Destroy(gameObject01);
            Destroy(gameObject02);
            Destroy(other.gameObject);
            particles.Play();
            audioSource.Play();

        }

        // Each of the five level objects costs 5 × difficulty points; a score pushed below 0 is
        // set back to 0 by GameManager on its next Update.
        if (other.gameObject.name == "Level01")
        {
            gameManager.score -= 5 * gameManager.difficulty;
            Destroy(gameObject);
        }
        if (other.gameObject.name == "Level02")
        {
            gameManager.score -= 5 * gameManager.difficulty;
            Destroy(gameObject);
        }
        if (other.gameObject.name == "Level03")
        {
            gameManager.score -= 5 * gameManager.difficulty;
            Destroy(gameObject);
        }
        if (other.gameObject.name == "Level04")
        {
            gameManager.score -= 5 * gameManager.difficulty;
            Destroy(gameObject);
        }
        if (other.gameObject.name == "Level05")
        {
            gameManager.score -= 5 * gameManager.difficulty;
            Destroy(gameObject);
        }
    }

}
