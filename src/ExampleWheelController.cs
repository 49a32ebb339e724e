using UnityEngine;

public class ExampleWheelController : MonoBehaviour {

	public float acceleration;
	public Renderer motionVectorRenderer;

	private Rigidbody m_Rigidbody;

	static class Uniforms
	{
		/// <summary>
		/// Property ID is looked up once instead of by name every frame.
		/// </summary>
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	void Start () {
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raised above Unity's default cap so the wheel can spin fast; motionAmount divides by the
		// same 100.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	void Update () {
		// This could be made framerate-independent but let's keep it direct for the
		// sake of simplicity.

		if (Input.GetKey(KeyCode.UpArrow))
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.Acceleration);
		else if (Input.GetKey(KeyCode.DownArrow))
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.Acceleration);

		// Feed the animated texture motion shader with the current wheel rotation
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer)
		{
			// The shader value is clamped to ±0.25, which is reached at 25 rad/s around x (25 /
			// 100).
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
		}
	}
}
