// A plain stand-in for the Unity engine, so the scripts in src/ build and run outside it:
// cameras, renderers, materials, text and particles hold their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main { get { return Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
	}

	public class Texture2D : Object { }

	/// <summary>Named colours, a main texture and a render queue; color is the _Color entry.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture2D mainTexture;
		public int renderQueue = 2000;

		public Material() { colors["_Color"] = Color.white; }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); mainTexture = source.mainTexture; renderQueue = source.renderQueue; name = source.name; }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName)
		{
			Color value;
			return colors.TryGetValue(propertyName, out value) ? value : default(Color);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	/// <summary>Each renderer has its own material; a copy made by Instantiate gets its own copy of it.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override void OnCopied() { material = new Material(material); }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>Stopped once its duration has passed since it began, when not looping, or after Stop.</summary>
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float duration = 1f;
		public bool loop;
		[NonSerialized] float begun = Time.time;
		[NonSerialized] bool stopped;

		public bool isStopped { get { return stopped || (!loop && Time.time >= begun + duration); } }

		public void Stop() { stopped = true; }
	}

	public class NetworkView : Component { }
}
