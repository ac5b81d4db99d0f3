// Stand-in for the Unity engine (not Unity): audio, camera, rendering and physics components as
// plain data; the host's runner plays no sound and draws no scene.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A silent clip for the host: its length is samples over frequency.</summary>
		public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _3D, bool _stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = _name;
			clip.length = (float)_lengthSamples / _frequency;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;

		/// <summary>The first active camera of the scene.</summary>
		public static Camera mainCamera { get { return (Camera)FindObjectOfType(typeof(Camera)); } }

		/// <summary>Orthographic: the screen's height spans twice orthographicSize; z is the distance from the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 _screen)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (_screen.x - Screen.width / 2f) * unitsPerPixel, p.y + (_screen.y - Screen.height / 2f) * unitsPerPixel, p.z + _screen.z);
		}
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;

		public bool HasProperty(string _propertyName) { return _propertyName == "_Color"; }
	}

	public class Renderer : Component
	{
		private Material mMaterial;
		public bool enabled = true;

		public Material material
		{
			get { if (mMaterial == null) mMaterial = new Material(); return mMaterial; }
			set { mMaterial = value; }
		}
	}

	public sealed class MeshRenderer : Renderer {}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Collider : Component {}

	public sealed class Flare : Object {}

	public sealed class LensFlare : Behaviour
	{
		public Flare flare;
		public Color color;
		public float brightness;
	}

	public sealed class ParticleRenderer : Renderer {}

	public sealed class ParticleAnimator : Component {}

	public sealed class ParticleEmitter : Component
	{
		public float minEnergy;
		public float maxEnergy;
		public bool emit = true;
	}
}
