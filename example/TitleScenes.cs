namespace Example
{
	public static class TitleScenes
	{
		public static void Register()
		{
		}
	}
}
