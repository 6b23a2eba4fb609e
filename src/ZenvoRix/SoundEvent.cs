namespace ZenvoRix
{
	/// <summary>
	/// One playing sound, under the id its SoundPlayer handed out.
	/// </summary>
	public class SoundEvent
	{
		public int id;
		public Sound sound;
	}
}
