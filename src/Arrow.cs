/*
 * An aim arrow that sweeps between -180 and 0 degrees, charges a shot while held, and hands a
 * target point to Fishing.Shoot on release. OnCharge works only from hover and OnShoot only from
 * charge. After a shot the arrow stays idle until Init returns it to hover, keeping its angle.
 */
using UnityEngine;

public class Arrow : Singleton<Arrow>
{
    public LineRenderer line1;
    public LineRenderer line2;

    public float shootSpeed=1;
    public float rotateSpeed=1;
    public float startAngle = -90;
    public float maxWaitTime=2;

    private float curAngle;
    private float waitTime;
    private Vector2 curDirection = Vector2.zero;
    private ArrowState arrowState = ArrowState.hover;
    /// <summary>
    /// Sweep direction sign, flipped whenever the angle leaves the -180..0 range.
    /// </summary>
    public int dt = -1;

    private enum ArrowState
    {
        charge,
        shoot,
        hover,
    }

    // Start is called before the first frame update
    void Start()
    {
        curAngle = startAngle;
        curDirection = Vector2.zero;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curAngle));
    }

    // Update is called once per frame
    void Update()
    {
        switch (arrowState)
        {
            case ArrowState.charge:
                UpdateCharge();
                break;
            case ArrowState.hover:
                UpdateHover();
                break;
            case ArrowState.shoot:
                break;
        }
    }

    void UpdateCharge()
    {
        waitTime += Time.deltaTime;
        waitTime = waitTime >= maxWaitTime ? maxWaitTime : waitTime;
        CutFoodCharge.Instance.SetValue(waitTime, maxWaitTime);


        Vector2 length = curDirection;
        // The line grows with hold time: with shootSpeed 1 and maxWaitTime 2 it reaches at most 2
        // units.
        length *= waitTime * shootSpeed;
        Vector2 target = length + (Vector2)transform.position;
        line1.SetPosition(1, target);
        line2.SetPosition(1, target);
    }

    void UpdateHover()
    {
        //进行角度计算
        if (curAngle <= -180 || curAngle >= 0)
        {
            // Reversing only after a bound is crossed lets the angle overshoot by at most one
            // frame's step before it turns back.
            dt *= -1;
        }
        curAngle += dt * rotateSpeed * Time.deltaTime;
        // Angles from -90 up to 0 turn the rod one way, and angles below -90 turn it the other
        // way.
        Fishing.Instance.Turn(curAngle>=-90?1:-1);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, curAngle));
    }

    public void Init()
    {
        waitTime = 0;
        arrowState = ArrowState.hover;
    }

    public void OnCharge()
    {
        if (arrowState != ArrowState.hover)
            return;

        float angle = curAngle * Mathf.PI / 180;
        // Unit vector along the current angle; for example -90 degrees gives (0, -1).
        curDirection = new Vector2(1 * Mathf.Cos(angle), 1 * Mathf.Sin(angle));

        waitTime = 0;
        line1.positionCount = 2;
        line1.SetPosition(0, transform.position);
        line2.positionCount = 2;
        line2.SetPosition(0, Fishing.Instance.objFishhook.transform.position);
        arrowState = ArrowState.charge;
    }

    public void OnShoot()
    {
        if (arrowState != ArrowState.charge)
            return;
        // The length of the last drawn line becomes the world target.
        curDirection *= waitTime * shootSpeed;
        Vector2 target = curDirection + (Vector2)transform.position;
        line1.positionCount = 0;
        line2.positionCount = 0;
        Fishing.Instance.Shoot(target);
        arrowState = ArrowState.shoot;

    }
}
