// Stand-in for the Unity engine (UnityEngine): Material, a shader with named colors, floats and textures.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader engineShader;
		int engineRenderQueue = -1;
		Dictionary<string, Color> engineColors = new Dictionary<string, Color>();
		Dictionary<string, float> engineFloats = new Dictionary<string, float>();
		Dictionary<string, Texture> engineTextures = new Dictionary<string, Texture>();

		/// <summary>The renderer whose own copy this is (see Renderer.material).</summary>
		internal Renderer engineOwner;

		public Material(Shader shader)
		{
			engineShader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			engineShader = source.engineShader;
			engineRenderQueue = source.engineRenderQueue;
			engineColors = new Dictionary<string, Color>(source.engineColors);
			engineFloats = new Dictionary<string, float>(source.engineFloats);
			engineTextures = new Dictionary<string, Texture>(source.engineTextures);
		}

		public Shader shader
		{
			get { return engineShader; }
			set { engineShader = value; }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		/// <summary>-1 (the default) means the shader's queue, 2000 (geometry) for every shader here.</summary>
		public int renderQueue
		{
			get { return engineRenderQueue < 0 ? 2000 : engineRenderQueue; }
			set { engineRenderQueue = value; }
		}

		public void SetColor(string name, Color value)
		{
			engineColors[name] = value;
		}

		public Color GetColor(string name)
		{
			Color value;
			return engineColors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string name, float value)
		{
			engineFloats[name] = value;
		}

		public float GetFloat(string name)
		{
			float value;
			return engineFloats.TryGetValue(name, out value) ? value : 0f;
		}

		public void SetTexture(string name, Texture value)
		{
			engineTextures[name] = value;
		}

		public Texture GetTexture(string name)
		{
			Texture value;
			return engineTextures.TryGetValue(name, out value) ? value : null;
		}
	}
}
