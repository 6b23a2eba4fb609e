// Stand-in for the Unity engine (UnityEngine): Shader, known by name only.
namespace UnityEngine
{
	public class Shader : Object
	{
		Shader()
		{
		}

		/// <summary>Every name is found: nothing is drawn, so a shader is only its name.</summary>
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}
}
