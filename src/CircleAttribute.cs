/*
 * Shrinks the circle each frame to match the game difficulty and reports its world radius, which
 * FruitAttribute uses as the boundary.
 */
using UnityEngine;

public class CircleAttribute : MonoBehaviour {

    public Vector3 scale;
    public float radius;

    void Update()
    {
        SetCircle(KillFoodGameManager.Instance().difficulty);
    }

    private void SetCircle(int difficulty)
    {
        // Each difficulty step takes 0.02 off the scale: difficulty 1 gives 1, difficulty 11 gives
        // 0.8.
        scale = new Vector3((float)(1 - 0.02 * (difficulty - 1)), (float)(1 - 0.02 * (difficulty - 1)), 0);
        gameObject.transform.localScale = this.scale;
    }

    public Vector3 GetCircle()
    {
        return scale;
    }

    public float ShowCircleRadius()
    {
        // The radius is half the sprite's width times the current x scale.
        radius = gameObject.transform.localScale.x * gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2;
        return radius;
    }

}
