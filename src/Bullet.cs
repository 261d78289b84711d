/*
 * Moves and removes fired projectiles, choosing behaviour by the instantiated object's name.
 * Player bullets travel along their own up axis at 30 units per second. Enemy bullets fall at 5
 * units per second and are destroyed at y = -2 or below. Either kind is destroyed on entering the
 * trigger of an object named Level01.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Vector3 hitPoint;
    private Rigidbody rigidBody;
    private Collider bulletCollider;
    public float rotateSpeed;
    private float Speed = 30.0f;

    // Start is called before the first frame update
    void Start()
    {
        rigidBody = GetComponent<Rigidbody>();
        bulletCollider = GetComponent<Collider>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.name == "Bullet(Clone)")
        {
            rigidBody.transform.Translate(Vector3.up * Time.deltaTime * Speed);
        }

        if(gameObject.name == "EnemyBullet(Clone)")
        {
            rigidBody.velocity = new Vector3 (0, -5, 0);

            if (transform.position.y <= -2)
            {
                Destroy(gameObject);
            }

        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Level01")
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
       
    }
}
