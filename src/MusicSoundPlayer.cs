/*
 * Subclass of SoundPlayer whose Play and Stop, when called through this type, hide the base
 * methods and return zero.
 */
using ZenvoRix;

public class MusicSoundPlayer : SoundPlayer
{
	public new int Play(string name, float time)
	{
		return 0;
	}

	public new float Stop(int Id)
	{
		return 0;
	}
}
