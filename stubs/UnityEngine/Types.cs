// Stand-in for Unity's engine (not rebuilt): value types, attributes, assets and simple components.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
	}

	public static class Mathf
	{
		public static float Clamp01(float value) { return value < 0 ? 0 : value > 1 ? 1 : value; }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum FontStyle { Normal }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ExecuteInEditMode : Attribute { }

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; private set; }
		public string text { get { return AssetFactory.Text(bytes); } }
	}

	public class Texture2D : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Texture2D mainTexture { get; set; }
	}

	public class Font : Object
	{
		/// <summary>
		/// The body is empty in this stub, whereas Unity adds the requested characters to the
		/// font's texture.
		/// </summary>
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }

	public class BoxCollider2D : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// In this stub, isPlaying never turns false again, whereas in Unity it goes false when
		/// playback ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public class Camera : Behaviour
	{
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public float orthographicSize { get; set; } = 5;

		/// <summary>
		/// This stub takes the first enabled camera of any tag, whereas Unity's Camera.main is the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

		// Orthographic projection centred on the camera, with no rotation.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float scale = Screen.height * rect.height / (2 * orthographicSize);
			return new Vector3((p.x - c.x) * scale + Screen.width * (rect.x + rect.width / 2),
				(p.y - c.y) * scale + Screen.height * (rect.y + rect.height / 2), p.z - c.z);
		}
	}
}
