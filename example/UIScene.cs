namespace Example
{
	public static class UIScene
	{
		public static void Register()
		{
		}
	}
}
