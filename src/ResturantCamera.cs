/*
 * Smoothly tracks a target horizontally within fixed x bounds once Follow has given it a target;
 * until then the camera stays still.
 */
using UnityEngine;

public class ResturantCamera : Singleton<ResturantCamera>
{
    enum CameraState
    {
        wait,follow
    };
    public float minX;
    public float maxX = 57.6f;
    GameObject objFollow;
    CameraState cameraState;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        switch (cameraState)
        {
            case CameraState.follow:
                UpdateFollow();
                break;
        }
    }
    /// <summary>
    /// 相机跟随
    /// </summary>
    void UpdateFollow()
    {
        Vector2 _cameraPos = transform.position;
        Vector2 _objFollowPos = objFollow.transform.position;
        _objFollowPos.y = _cameraPos.y;
        // A Lerp with t = 5·deltaTime closes a fixed share of the gap each frame, about 8% at 60
        // fps, so the camera eases in; y is held at the camera's own y and z is restored next.
        Vector3 result = Vector2.Lerp(_cameraPos, _objFollowPos,Time.deltaTime*5);
        result.z = transform.position.z;
        // Keeps the view within minX to maxX.
        if (result.x <= minX)
        {
            result.x = minX;
        }
        if (result.x >= maxX)
        {
            result.x = maxX;
        }
        transform.position = result;
    }
    /// <summary>
    /// 开始跟随对象
    /// </summary>
    /// <param name="objFollow"></param>
    public void Follow(GameObject objFollow)
    {
        this.objFollow = objFollow;
        cameraState = CameraState.follow;
    }
}
