namespace Example
{
	public static class InteriorScenes
	{
		public static void Register()
		{
		}
	}
}
