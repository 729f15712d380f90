// Stand-in for Unity's built-in components and assets (engine not available here): plain state, nothing renders or sounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		string playing;
		// the clip's event (scene data the host sets): the method sent to this object when a clip played here has run eventTime seconds
		public string eventMethod;
		public float eventTime;

		public bool isPlaying { get { return playing != null; } }
		public bool Play() { return Play(""); }
		public bool Play(string animation)
		{
			playing = animation;
			if (eventMethod != null) EngineLoop.messages.Add(new EngineLoop.Message { go = gameObject, method = eventMethod, due = Time.time + eventTime });
			return true;
		}
		public void Stop() { playing = null; }
		public void Rewind() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		/// <summary>
		/// The body is empty, so nothing is heard and isPlaying stays as it was. Unity plays the
		/// clip once over whatever the source is playing.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour { }

	public class Renderer : Component
	{
		[SerializeField] Material m_Material;

		public Material material
		{
			// Unity's Renderer.material returns this renderer's own copy of the shared material,
			// made on first access. Here the stored Material is returned as it is, and a blank one
			// is created only when none is set.
			get { return m_Material != null ? m_Material : (m_Material = new Material()); }
			set { m_Material = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class ParticleRenderer : Renderer
	{
		public int uvAnimationXTile = 1;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[2];
		[SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f;

		public void SetVertexCount(int count) { System.Array.Resize(ref m_Positions, count); }
		public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Texture mainTexture;

		// (no shaders here: a blank material)
		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			foreach (KeyValuePair<string, Vector2> o in source.offsets) offsets[o.Key] = o.Value;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
	}

	// Blank art of a size.
	public class Texture : Object
	{
		internal int w, h;

		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { w = width; h = height; }
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1f;
		// a system that does not loop stops playing after its duration (scaled time)
		public bool loop;
		public float duration = 5f;
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
		/// <summary>
		/// This is the same as isPlaying. Unity's IsAlive stays true after Stop while emitted
		/// particles still live.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
	}

	public class ParticleEmitter : Component
	{
		public float minSize = 0.1f, maxSize = 0.1f;
		public float minEnergy = 3f, maxEnergy = 3f;
		public float minEmission = 50f, maxEmission = 50f;
		public Vector3 worldVelocity;

		public void ClearParticles() { }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public Vector3 extents { get { return size * 0.5f; } }
	}
}
