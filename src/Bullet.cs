/*
 * Moves a bullet in a fixed direction and resolves what it hits. Start fixes the direction once,
 * from the gun toward the KillFoodGameManager's bornPosObj, and Update moves along it every frame.
 * A trigger with an Enemy or AirWall collider then ends the bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    enum BulletState
    {
        wait,
        moving,
        disable,
    }

    Vector3 direction;

    public int speedBullet = 20;

    BulletState bulletState;

    // Use this for initialization
    void Start()
    {
        Singleton<AudioManager>.Instance.PlayEffect("发射");
        Vector3 pos = KillFoodGameManager.Instance().bornPosObj.transform.position - KillFoodGameManager.Instance().gun.transform.position;
        direction = pos.normalized;

    }

    private void Update()
    {
        // Translate works in the bullet's own space. Because direction is unit length, the bullet
        // covers speedBullet units per second.
        transform.Translate(this.direction * speedBullet * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            Singleton<AudioManager>.Instance.PlayEffect("中枪");
            other.GetComponent<Animator>().SetBool("canShow", true);
            GameObject obj = Instantiate(KillFoodGameManager.Instance().shootingEffect);
            obj.transform.position = other.transform.position;
            // The hit is counted on the shared manager before the bullet is destroyed.
            KillFoodGameManager.Instance().shootNumNow++;
            Destroy(gameObject);
        }

        if (other.gameObject.tag == "AirWall")
        {
            Destroy(gameObject);
        }
    }
}
