namespace Example
{
	public static class DemoScenes
	{
		public static void Register()
		{
		}

		/// <summary>The `load` command: only the demo scenes, through ExampleLoader.</summary>
		public static void Load(string name)
		{
		}
	}
}
