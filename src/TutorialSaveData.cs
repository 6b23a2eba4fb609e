/// <summary>
/// The tutorials' progress, saved by TutorialManager.
/// </summary>
[System.Serializable]
public class TutorialSaveData
{
	public TutorialState BMState;
	public TutorialState AnimalState;
	public TutorialState ElementState;
}
