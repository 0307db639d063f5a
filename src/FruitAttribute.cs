/*
 * Moves a fruit outward from the centre along a curving path and ends the round when it nears the
 * circle's edge. Each frame it steps forward, turns, and compares its distance from bornPosObj
 * with the circle radius. Touching a Player collider instead counts a shot and removes the fruit.
 */
using UnityEngine;

public class FruitAttribute : MonoBehaviour {

    public float moveSpeed = 2;
    float choices;
    int angle;

    // Use this for initialization
    void Start () {
        // Integer Random.Range(0, 2) gives 0 or 1, so the fruit turns 60 degrees per second one
        // way or the other.
        choices = Random.Range(0, 2);
        if (choices == 0)
        {
            angle = -60;
        }
        else
        {
            angle = 60;
        }
    }

    private void Update()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        Move();
        float disFromCentre = Vector2.Distance(transform.position, KillFoodGameManager.Instance().bornPosObj.transform.position);
        // The 0.3 margin stops the fruit just inside the drawn edge: with a radius of 3 it is
        // removed at distance 2.7.
        if (disFromCentre >= KillFoodGameManager.Instance().circleObj.GetComponent<CircleAttribute>().ShowCircleRadius() - 0.3)
        {
            KillFoodGameManager.Instance().isDead = true;
            Debug.Log("暂停");
            Destroy(gameObject);
        }
    }

    public void Move()
    {

        // difficulty / 30 is integer division, so the speed multiplier is 1 below difficulty 30
        // and 2 from 30 to 59.
        gameObject.transform.Translate(Vector3.up * moveSpeed * (1 + KillFoodGameManager.Instance().difficulty / 30 ) * Time.deltaTime);
        gameObject.transform.Rotate(Vector3.forward, angle * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            KillFoodGameManager.Instance().gun.GetComponent<Animator>().SetBool("canShow", true);
            KillFoodGameManager.Instance().shootNumNow++;
            Destroy(gameObject);
        }
    }

    public void DestoryItself()
    {
        Destroy(gameObject);
    }


}
