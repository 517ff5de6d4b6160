// Stand-in for Unity's media components (UnityEngine.AudioSource, AudioClip, Animator, Camera, ParticleSystem, renderers, Material, Texture2D, Sprite): they keep state only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioDataLoadState
	{
		Unloaded,
		Loading,
		Loaded,
		Failed
	}

	/// <summary>A blank placeholder: a length, no samples.</summary>
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public AudioDataLoadState loadState { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : 0f;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { _name = name, samples = lengthSamples, channels = channels, frequency = frequency };

		public bool LoadAudioData()
		{
			loadState = AudioDataLoadState.Loaded;
			return true;
		}

		public bool UnloadAudioData()
		{
			loadState = AudioDataLoadState.Unloaded;
			return true;
		}
	}

	/// <summary>Plays nothing; isPlaying holds for the clip's length (real time), or until Stop when it loops.</summary>
	public sealed class AudioSource : Behaviour
	{
		float _volume = 1f;
		bool _playing;
		bool _paused;
		double _playStart;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool mute { get; set; }
		public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }
		public bool isPlaying => _playing && !_paused && clip != null && (loop || Time._unscaledTime - _playStart < clip.length);

		public void Play() => (_playing, _paused, _playStart) = (clip != null, false, Time._unscaledTime);
		public void Stop() => (_playing, _paused) = (false, false);
		public void Pause() => _paused = true;
	}

	public struct AnimatorStateInfo
	{
		readonly string _state;

		internal AnimatorStateInfo(string state) => _state = state;

		/// <summary>True for the state last given to Animator.Play, by name or "Layer.Name".</summary>
		public bool IsName(string name) => _state != null && (name == _state || name.EndsWith("." + _state));
	}

	/// <summary>No state machine: it records the parameters it is given and the state last played.</summary>
	public sealed class Animator : Behaviour
	{
		/// <summary>Every SetTrigger, in order.</summary>
		public List<string> Triggers = new List<string>();
		/// <summary>Triggers set and not reset since.</summary>
		public HashSet<string> PendingTriggers = new HashSet<string>();
		public Dictionary<string, bool> Bools = new Dictionary<string, bool>();
		public string CurrentState;

		public void SetTrigger(string name)
		{
			Triggers.Add(name);
			PendingTriggers.Add(name);
		}

		public void ResetTrigger(string name) => PendingTriggers.Remove(name);
		public void SetBool(string name, bool value) => Bools[name] = value;
		public bool GetBool(string name) => Bools.TryGetValue(name, out bool value) && value;
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => CurrentState = stateName;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(CurrentState);
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>Identity: screen coordinates are returned as world coordinates.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float startSize { get; set; } = 1f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public sealed class Material : Object
	{
		/// <summary>A named material (stands in for making one from a shader).</summary>
		public Material(string name) => _name = name;
		public Material(Material source) => _name = source._name;
	}

	public class Renderer : Component
	{
		bool _ownMaterial;

		public Material sharedMaterial { get; set; }

		/// <summary>The first read gives this renderer its own copy of the shared material, as in Unity.</summary>
		public Material material
		{
			get
			{
				if (!_ownMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial.name + " (Instance)");
				}
				_ownMaterial = true;
				return sharedMaterial;
			}
			set => (sharedMaterial, _ownMaterial) = (value, true);
		}
	}

	public sealed class MeshRenderer : Renderer
	{
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
		public Sprite sprite { get; set; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp,
		Mirror,
		MirrorOnce
	}

	/// <summary>Size and format only; no pixels.</summary>
	public sealed class Texture2D : Object
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) => (this.width, this.height, format) = (width, height, textureFormat);
		public int width { get; private set; }
		public int height { get; private set; }
		public TextureFormat format { get; private set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
			new Sprite { texture = texture, rect = rect, pivot = pivot, _name = texture?.name ?? "" };
	}
}
