/*
 * Flies a launched round to a target and spawns an explosion when the round hits something or when
 * its flight time runs out. DoMove must be called once after spawning. It records the end points,
 * tilts the round using a simple gravity model, and schedules InstantiateBoomObj for the time the
 * flight should take. LateUpdate then moves the round along its facing each frame. Every path ends
 * in InstantiateBoomObj, which places the explosion at the round and destroys the round.
 */
using UnityEngine;

public class Bullet_M79 : MonoBehaviour
{
    /// <summary>
    /// 爆炸预制物
    /// </summary>
    public vp_Explosion boomObj;
    #region 图像参数
    /// <summary>
    /// 速度
    /// </summary>
    public float speed = 10f;
    /// <summary>
    /// 拐点
    /// </summary>
    public Vector3 pointA;
    /// <summary>
    /// 最终点
    /// </summary>
    public Vector3 pointB;
    /// <summary>
    /// 上升下落速度
    /// </summary>
    public float moveDownSpeed = 3f;
    /// <summary>
    /// 模拟重力
    /// </summary>
    public float g = -10;

    private bool isBoom;
    private Vector3 moveDirection;

    /// <summary>
    /// 上下垂直速度
    /// </summary>
    private float verticalSpeed;
    /// <summary>
    /// 角度移动速度
    /// </summary>
    private float angleSpeed;
    /// <summary>
    /// 角度
    /// </summary>
    private float angle;
    private float time;
    #endregion

    /// <summary>
    /// 移动设置
    /// </summary>
    /// <param name="startPosition"></param>
    /// <param name="endPosition"></param>
    public void DoMove(Vector3 startPosition, Vector3 endPosition)
    {
        pointA = startPosition;
        pointB = endPosition;
        isBoom = true;

        // Example: a 20-unit shot at speed 10 takes 2 s, so upTime is 1 s, verticalSpeed is -10,
        // the tangent is -1 and angle is -45 degrees, which gives an x rotation of 45.
        float horizontalDistance = Vector3.Distance(startPosition, endPosition);
        float horizontalTime = horizontalDistance / speed;

        //上下和下降的时间相等
        float upTime, downTime;
        upTime = downTime = horizontalTime / 2;

        //初始化上下垂直速度
        verticalSpeed = g * upTime;
        //计算角度
        float tan = verticalSpeed / speed;
        var tanA = System.Math.Atan(tan);
        angle = (float)(57.29577951308232 * tanA);//弧度转角度
        transform.eulerAngles = new Vector3(-angle, transform.eulerAngles.y, transform.eulerAngles.z);


        //初始化角度移动速度
        angleSpeed = angle / upTime;
        //记录移动方向
        moveDirection = startPosition - transform.position;

        // The timed explosion fires even if the round never touches a collider.
        Invoke("InstantiateBoomObj", horizontalTime);

        transform.LookAt(endPosition);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Trigger Boom");
        InstantiateBoomObj();
    }

    private void OnCollisionEnter(Collision other)
    {
        Debug.Log("OnCollisionEnter Boom");
        InstantiateBoomObj();
    }

    private void LateUpdate()
    {
        time += Time.deltaTime;
        transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);

        if (Mathf.Abs(Vector3.Distance(transform.position, pointB)) < 1 && !isBoom)
        {
            InstantiateBoomObj();
        }
    }

    private void InstantiateBoomObj()
    {
        isBoom = true;
        // Cancelling stops the scheduled call from spawning a second explosion when a hit came
        // first.
        CancelInvoke("InstantiateBoomObj");
        var boom = Instantiate(boomObj);
        boom.transform.position = transform.position;
        boom.transform.rotation = transform.rotation;
        boom.transform.parent = null;
        Destroy(gameObject);
    }
}
