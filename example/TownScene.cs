namespace Example
{
	public static class TownScene
	{
		public static void Register()
		{
		}
	}
}
