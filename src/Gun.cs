/*
 * Fires the assigned bullet prefab from shootPoint on a countdown, only while the game manager
 * reports play active. An object named Gun fires while the left mouse button is held, and one
 * named UFOGameObject fires without input. GameManager raises fireRate as an upgrade, which
 * shortens the interval.
 */
using UnityEngine;

public class Gun : MonoBehaviour
{
    #region Variables
    public float cooldownSpeed;
    public float fireRate;
    public float recoilCooldown;
    private float accuracy;
    public float maxSpreadAngle;
    public float timeTillMaxSpread;
    public GameObject Bullet;
    public Transform shootPoint;
    public AudioSource gunshot;
    public AudioClip singleShot;
    private GameManager gamemanager;
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        gamemanager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        cooldownSpeed -= Time.deltaTime * 60;

        if (gameObject.name == "Gun" && gamemanager.isGameActive == true && Input.GetKey(KeyCode.Mouse0))
        {
            accuracy += Time.deltaTime * 1f;
            // cooldownSpeed falls by 60 per second and resets to 110 on each shot, so the interval
            // is (110 − fireRate) / 60 seconds. A fireRate of 50 gives 1 second, and the cap of
            // 100 gives about 0.17 seconds.
            if (cooldownSpeed <= fireRate)
            {
                cooldownSpeed = 110;
                Shoot();
                gunshot.PlayOneShot(singleShot);
                recoilCooldown = 1f;
            }
            else
            {
                recoilCooldown -= Time.deltaTime;
                if (recoilCooldown <= 1f)
                {
                    accuracy = 0f;
                }
            }
        }

        if (gameObject.name == "UFOGameObject" && gamemanager.isGameActive == true)
        {
            accuracy += Time.deltaTime * 1f;
            if (cooldownSpeed <= fireRate)
            {
                cooldownSpeed = 110;
                Shoot();
                gunshot.PlayOneShot(singleShot);
                recoilCooldown = 1f;
            }
            else
            {
                recoilCooldown -= Time.deltaTime;
                if (recoilCooldown <= 1f)
                {
                    accuracy = 0f;
                }
            }
        }
    }
    void Shoot()
    {
        GameObject bullet = Instantiate(Bullet, shootPoint.position, shootPoint.rotation);

        var rigidBody = bullet.GetComponent<Rigidbody>();

        // The velocity set here is tiny; player bullets are moved by the translation in
        // Bullet.Update.
        rigidBody.velocity = shootPoint.right * 0.001f;
    }
}
