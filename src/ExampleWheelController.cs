/*
 * Spins the Rigidbody about its local X axis while an arrow key is held, then feeds the clamped
 * spin rate to the renderer's material as _MotionAmount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration); 
        }

        // An angular velocity of -10 gives 0.1; beyond ±25 rad/s the value clamps to ±0.25, and
        // the limit of 100 set in Start lets the spin pass that point.
        var v = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer) motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(v, -0.25f, 0.25f));
    }

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
