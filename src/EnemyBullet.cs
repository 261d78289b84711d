using UnityEngine;

/// <summary>
/// Has no behaviour. Enemy shot movement is handled in Bullet by instance name.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
