// Plain stand-ins for the camera effect plugins: Glow11 and Amplify Motion (motion blur).
// They hold their settings; nothing is drawn.
using UnityEngine;

namespace Glow11
{
	public class Glow11 : MonoBehaviour { }
}

public class AmplifyMotionEffect : MonoBehaviour
{
	public float MaxVelocity = 10f;
	public int QualitySteps = 1;
	public float MotionScale = 3f;
}

public class AmplifyMotionCamera : MonoBehaviour { }

public class AmplifyMotionPostProcess : MonoBehaviour { }
