// Stand-in for the Unity engine: the camera, renderers and materials (nothing is drawn), and audio that only keeps time.
namespace UnityEngine
{
	/// <summary>An orthographic camera with a half-height of 1 world unit, looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public static Camera mainCamera { get { return main; } }

		/// <summary>Pixels from the bottom left of the screen to a ray along +z.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 offset = new Vector3((position.x / Screen.width * 2f - 1f) * orthographicSize * aspect, (position.y / Screen.height * 2f - 1f) * orthographicSize, 0f);
			return new Ray(transform.position + offset, Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 offset = position - transform.position;
			return new Vector3((offset.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (offset.y / orthographicSize + 1f) * 0.5f * Screen.height, offset.z);
		}
	}

	public class Texture : Object { }

	public class Material
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material ownMaterial;

		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

		public Material[] sharedMaterials { get { return new Material[] { material }; } }
	}

	/// <summary>A blank placeholder clip: only its name and length.</summary>
	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	/// <summary>Plays nothing aloud: it is playing while its clip's length of game time runs.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		bool playing;
		float endTime;

		public bool isPlaying { get { return playing && Time.time < endTime; } }

		public void Play()
		{
			playing = true;
			endTime = Time.time + (clip == null ? 0f : clip.length);
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot == null)
				return;
			endTime = System.Math.Max(isPlaying ? endTime : 0f, Time.time + oneShot.length);
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}
}
