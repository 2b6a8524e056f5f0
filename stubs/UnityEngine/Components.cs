// Stand-in for the Unity engine's components and assets that the scripts use: they hold data, and the player loop reads it.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	public class Animation : Component
	{
		// The last animation played.
		public string played;

		public void Play(string animation) { played = animation; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public enum ConfigurableJointMotion
	{
		Locked,
		Limited,
		Free,
	}

	public struct SoftJointLimit
	{
		public float limit;
	}

	public class ConfigurableJoint : Component
	{
		public Rigidbody connectedBody;
		public SoftJointLimit linearLimit;
		public ConfigurableJointMotion xMotion, yMotion, zMotion;
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class Camera : Component
	{
		// The active camera tagged "MainCamera".
		public static Camera mainCamera
		{
			get
			{
				GameObject found = GameObject.FindGameObjectWithTag("MainCamera");
				return found ? found.GetComponent<Camera>() : null;
			}
		}
	}

	public class GUIText : Component
	{
		public string text = "";
	}
}
