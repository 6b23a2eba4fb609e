namespace Example
{
	public static class ObjectHelperAsset
	{
		public static void Register()
		{
		}
	}
}
