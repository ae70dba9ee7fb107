/*
 * Spins the wheel through a state machine: Acceleration, constant Rotation, Deceleration onto a
 * chosen angle, a slow Stopping crawl, then Idle. BeginRotate sets the target and starts
 * accelerating, and Slowdown cuts the spin short. Update integrates acceleration and speed each
 * frame, then stateUpdate moves to the next state when the current one's time runs out.
 * SetRandomDeviation should be called before Deceleration begins, since Deceleration and Stopping
 * both read that value. OnWheelStop is raised once the wheel snaps onto the target.
 */
using System;
using UnityEngine;

public class WheelRotation : MonoBehaviour
{
    private enum EState
    {
        Idle,
        Acceleration,
        Rotation,
        Deceleration,
        Stopping
    }

    public float AccelerationTime;
    public float RotationTime;
    public float StopTime;
    public System.Action OnWheelStop;
    public float RotationSpeed;

    private const float SPEED_DEVIATION_KOEF = 0.1f;
    private const float DECELERATION_MIN_LENGTH = 120f;

    private EState m_State;
    private float  m_TargetAngle;
    private float  m_DecelerationTime;
    private float  m_RotateSpeed;
    private float  m_RotateAcc;
    private float  m_StateTime;
    private bool   m_IsNeedToStop;

    private float m_RandomDeviation;

    void Awake()
    {
        UnityEngine.Random.seed = DateTime.Now.Millisecond;

        m_IsNeedToStop = false;
    }

    public void SetRandomDeviation(float value)
    {
        m_RandomDeviation = value;
    }

    public void BeginRotate(float targetAngle)
    {
        // C# % keeps the sign, so -135 stays -135 and becomes 225 after the correction below. The
        // target therefore always ends in [0, 360).
        m_TargetAngle = targetAngle % 360f;
        if (m_TargetAngle < 0)
            m_TargetAngle += 360;
        setState(EState.Acceleration);
    }

    /// <summary>
    /// During Acceleration the stop is only flagged, and it is taken when acceleration ends. During
    /// Rotation deceleration begins at once. Other states ignore the call.
    /// </summary>
    public void Slowdown()
    {
        if(m_State == EState.Acceleration)
        {
            m_IsNeedToStop = true;
        }
        else if(m_State == EState.Rotation)
        {
            setState(EState.Deceleration);
        }
    }

    void Update()
    {
        if(m_State == EState.Idle)
            return;

        m_StateTime += Time.deltaTime;

        // Speed changes by acceleration times frame time. Values within 0.0001 of zero are
        // skipped.
        if(!isCloseTo(m_RotateAcc, 0f))
        {
            m_RotateSpeed += Time.deltaTime * m_RotateAcc;
        }

        if (!isCloseTo(m_RotateSpeed, 0f))
        {
            float rotateAngle = m_RotateSpeed * Time.deltaTime;
            transform.Rotate(0f, 0f, rotateAngle);
        }

        stateUpdate();
    }

    private void setState(EState value)
    {
        m_State = value;
        // Each state measures its own time from zero.
        m_StateTime = 0;

        switch (m_State)
        {
            case EState.Acceleration:
                float deviation = RotationSpeed * SPEED_DEVIATION_KOEF;
                // Acceleration is forced negative, so the wheel spins in the negative direction.
                // It reaches about -RotationSpeed after AccelerationTime, or up to 10 percent less
                // in size.
                m_RotateAcc = addRandom(RotationSpeed, deviation) / AccelerationTime;
                if (m_RotateAcc > 0)
                    m_RotateAcc = -m_RotateAcc;
                m_RotateSpeed = 0;
                break;
            case EState.Rotation:
                m_RotateAcc = 0;             
                break;
            case EState.Deceleration:
                float randomAngle = addRandom(m_TargetAngle, m_RandomDeviation);
                // The aim point is either the target itself or up to one deviation below it.
                // DeltaAngle returns a value in -180..180. Any value above -120 has 360
                // subtracted, so the wheel always travels backward at least 120 degrees; for
                // example, 30 becomes -330.
                float deltaDegrees = Mathf.DeltaAngle(getRotation(), randomAngle);
                if (deltaDegrees > -DECELERATION_MIN_LENGTH)
                    deltaDegrees = deltaDegrees - 360f;
                // Uniform braking over a distance d from speed v takes 2d/v. A speed of -600 and a
                // distance of -300 degrees give 1 second and an acceleration of +600, which brings
                // speed to zero over exactly 300 degrees.
                m_DecelerationTime = Mathf.Abs(2f * deltaDegrees / m_RotateSpeed);
                m_RotateAcc = -m_RotateSpeed / m_DecelerationTime;
                break;
            case EState.Stopping:
                 float halfStopDelta = Mathf.DeltaAngle(getRotation(), m_TargetAngle);
                m_RotateAcc = 0;
                // Crawls at the deviation distance per StopTime, with the sign set toward the
                // target.
                m_RotateSpeed = m_RandomDeviation / StopTime;
                if ((halfStopDelta < 0) != (m_RotateSpeed < 0))
                    m_RotateSpeed = -m_RotateSpeed;
                break;
            default:
                break;
        }
    }

    private void stateUpdate()
    {
        switch (m_State)
        {
            case EState.Acceleration:
                if (m_StateTime >= AccelerationTime)
                {
                    if(m_IsNeedToStop)
                    {
                        m_IsNeedToStop = false;
                        setState(EState.Deceleration);
                    }
                    else
                    {
                        setState(EState.Rotation);
                    }
                }   
                break;
            case EState.Rotation:
                if (m_StateTime >= RotationTime)
                {
                    setState(EState.Deceleration);
                }

                break;
            case EState.Deceleration:
                if(m_StateTime >= m_DecelerationTime)
                {
                    setState(EState.Stopping);
                }
                break;
            case EState.Stopping:
                // The crawl ends when the wheel is within two frames' movement of the target. It
                // then snaps exactly onto the target before raising OnWheelStop.
                if (isCloseTo(getRotation(), m_TargetAngle, m_RotateSpeed * Time.deltaTime * 2f))
                {
                    transform.localRotation = Quaternion.Euler(0f, 0f, m_TargetAngle);
                    SaveCalls.Call(OnWheelStop);
                    setState(EState.Idle);
                }
                break;
        }
    }

    private float getRotation()
    {
        return transform.localRotation.eulerAngles.z;
    }
    
    private static float addRandom(float value, float deviation)
    {
        // Half of the time the value is returned unchanged. Otherwise it is lowered by up to
        // deviation and never raised.
        if (UnityEngine.Random.value > 0.5)
            return value;

        return value + UnityEngine.Random.Range(-deviation, 0);
    }

    private static bool isCloseTo(float a, float b, float deviation = 0.0001f)
    {
        // Taking Abs of the tolerance lets callers pass a margin based on a negative speed.
        return System.Math.Abs(a - b) < System.Math.Abs(deviation);
    }
}
