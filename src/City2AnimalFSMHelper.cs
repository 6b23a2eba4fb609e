/// <summary>
/// Animal state machine: registers every animal state; the UI state, added first, is the starting
/// state.
/// </summary>
public class City2AnimalFSMHelper : City2CharactorFSMHelper
{
	/// <summary>
	/// How long an animal stays in a building it does not play in.
	/// </summary>
	private const float buildingWaitTime = 5f;

	private FSMStateAnimal_WaitZebra stateAnimalWait;

	/// <summary>
	/// Real time of the last building or zebra visit, so a new one waits EnterBuildingGapTime.
	/// </summary>
	public float EnterBuildingLastTime { get; set; }

	public float EnterBuildingGapTime
	{
		get { return 5f; }
	}

	public FSMStateAnimal_WaitZebra StateAnimalWait
	{
		get { return stateAnimalWait; }
	}

	public City2AnimalFSMHelper(City2Animal animal) : base(animal)
	{
		stateAnimalWait = new FSMStateAnimal_WaitZebra(animal);

		fsmSystem.AddState(new FSMStateAnimal_UI(animal));
		fsmSystem.AddState(new FSMStateAnimal_Celebrate(animal));
		fsmSystem.AddState(new FSMStateAnimal_HideInHome(animal));
		fsmSystem.AddState(new FSMStateAnimal_Vehiclefront(animal));
		fsmSystem.AddState(new FSMStateAnimal_TrainStationQueueing(animal));
		fsmSystem.AddState(new FSMStateAnimal_BusWaiting(animal));
		fsmSystem.AddState(new FSMStateAnimal_Move(animal));
		fsmSystem.AddState(new FSMStateAnimal_Reset(animal));
		fsmSystem.AddState(stateAnimalWait);
		fsmSystem.AddState(new FSMStateAnimal_RunZebra(animal));
		fsmSystem.AddState(new FSMStateAnimal_AboveZebra(animal));
		fsmSystem.AddState(new FSMStateAnimal_Idle(animal));
		fsmSystem.AddState(new FSMStateAnimal_EnterRPM(animal));
		fsmSystem.AddState(new FSMStateAnimal_BuildingEnter(animal));
		FSMStateAnimal_BuildingWait buildingWait = new FSMStateAnimal_BuildingWait(animal);
		buildingWait.SetMaxTimeForBuildingWaitting(buildingWaitTime);
		fsmSystem.AddState(buildingWait);
		fsmSystem.AddState(new FSMStateAnimal_BuildingExit(animal));
		fsmSystem.AddState(new FSMStateAnimal_BuildingPlay(animal));
		fsmSystem.AddState(new FSMStateAnimal_BusGetOn(animal));
		fsmSystem.AddState(new FSMStateAnimal_BusGetOff(animal));
		fsmSystem.AddState(new FSMStateAnimal_BusIn(animal));
		fsmSystem.AddState(new FSMStateAnimal_BoatGetOn(animal));
		fsmSystem.AddState(new FSMStateAnimal_BoatGetOff(animal));
		fsmSystem.AddState(new FSMStateAnimal_BoatIn(animal));
	}
}
