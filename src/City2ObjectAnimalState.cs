/// <summary>
/// Animal state ids as the animal manager names them (same numbers as CharactorState).
/// </summary>
public static class City2ObjectAnimalState
{
	public const int AnimalUIStateID = 1001;
	public const int AnimalSceneCelbrateStateID = 1002;
	public const int AnimalSceneInPlantBerry = 1003;
	public const int AnimalSceneMoveStateID = CharactorState.Move;
	public const int AnimalSceneInRP = CharactorState.RPMIdle;
}
