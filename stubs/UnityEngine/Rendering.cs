// Stand-in for Unity's rendering types (Shader, Material, Texture, RenderTexture, Graphics, Mesh,
// renderers, RenderSettings, ParticleSystem): nothing is drawn; each keeps the values the game sets
// so they can be read back, as Unity documents them.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

		/// <summary>
		/// The same id for the same property name, a different one for each name.
		/// </summary>
		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				int id;
				if (!ids.TryGetValue(name, out id))
				{
					id = ids.Count + 1;
					ids[name] = id;
				}
				return id;
			}
		}

		/// <summary>
		/// A placeholder shader of that name (the game's shaders are not here).
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	/// <summary>
	/// Holds colours, floats and textures by property id; the name overloads go through
	/// Shader.PropertyToID.
	/// </summary>
	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
		internal Renderer owner;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>
		/// A copy with the source's shader and property values.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<int, Color>(source.colors);
			floats = new Dictionary<int, float>(source.floats);
			textures = new Dictionary<int, Texture>(source.textures);
		}

		public void SetColor(string name, Color value)
		{
			colors[Shader.PropertyToID(name)] = value;
		}

		public void SetColor(int nameID, Color value)
		{
			colors[nameID] = value;
		}

		public Color GetColor(string name)
		{
			return GetColor(Shader.PropertyToID(name));
		}

		public Color GetColor(int nameID)
		{
			Color value;
			colors.TryGetValue(nameID, out value);
			return value;
		}

		public void SetFloat(string name, float value)
		{
			floats[Shader.PropertyToID(name)] = value;
		}

		public void SetFloat(int nameID, float value)
		{
			floats[nameID] = value;
		}

		public float GetFloat(string name)
		{
			return GetFloat(Shader.PropertyToID(name));
		}

		public float GetFloat(int nameID)
		{
			float value;
			floats.TryGetValue(nameID, out value);
			return value;
		}

		public void SetTexture(string name, Texture value)
		{
			textures[Shader.PropertyToID(name)] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			textures.TryGetValue(Shader.PropertyToID(name), out value);
			return value;
		}
	}

	public class Texture : Object
	{
	}

	/// <summary>
	/// Host side: Graphics.Blit records in blitSource and blitMaterial what this texture was made
	/// from.
	/// </summary>
	public class RenderTexture : Texture
	{
		public int width, height, depth;
		public Texture blitSource;
		public Material blitMaterial;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies source into dest, through mat when given.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat = null)
		{
			dest.blitSource = source;
			dest.blitMaterial = mat;
		}
	}

	public class Mesh : Object
	{
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;

		/// <summary>
		/// This renderer's own copy of sharedMaterial, made on first use and then kept (it becomes
		/// sharedMaterial).
		/// </summary>
		public Material material
		{
			get
			{
				if (sharedMaterial != null && sharedMaterial.owner != this)
				{
					sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", owner = this };
				}
				return sharedMaterial;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);

		internal static void Reset()
		{
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
	}

	/// <summary>
	/// No particles are simulated. A looping system is alive while it plays; one that does not loop
	/// is alive for duration seconds of Time.time after Play, and one whose loop is turned off
	/// while playing ends with its current cycle. Stop ends it at once. Only a system on an active
	/// object plays; each activation stops it, and playOnAwake starts it again.
	/// </summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public float duration = 1f;
		bool looping = true;
		bool playing;
		float startTime, endTime;
		bool emissionEnabled = true;

		public bool loop
		{
			get { return looping; }
			set
			{
				if (looping && !value && isPlaying)
				{
					endTime = startTime + duration * System.Math.Max(1f, (float)System.Math.Ceiling((Time.time - startTime) / duration));
				}
				looping = value;
			}
		}

		public bool isPlaying
		{
			get { return playing && gameObject.activeInHierarchy && (looping || Time.time < endTime); }
		}

		public EmissionModule emission
		{
			get { return new EmissionModule(this); }
		}

		/// <summary>
		/// Starts the system (and, withChildren, those below it) unless it is already playing.
		/// </summary>
		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.isPlaying)
				{
					system.Begin();
				}
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = false;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.isPlaying)
				{
					return true;
				}
			}
			return false;
		}

		void Begin()
		{
			playing = true;
			startTime = Time.time;
			endTime = startTime + duration;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		internal override void OnEngineActivate()
		{
			playing = false;
			if (playOnAwake)
			{
				Begin();
			}
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}
	}
}
