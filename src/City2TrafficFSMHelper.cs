/// <summary>
/// Road vehicle state machine (cars and buses): Drive, added first, is the starting state.
/// </summary>
public class City2TrafficFSMHelper : City2CharactorFSMHelper
{
	public City2TrafficFSMHelper(City2Traffic traffic) : base(traffic)
	{
		fsmSystem.AddState(new FSMStateTraffic_Drive(traffic));
		fsmSystem.AddState(new FSMStateTraffic_Idle(traffic));
		fsmSystem.AddState(new FSMStateTraffic_Stop(traffic));
		fsmSystem.AddState(new FSMStateTraffic_Start(traffic));
		fsmSystem.AddState(new FSMStateTraffic_WaitZebra(traffic));
		// TODO: Vehicles: cars, buses and trains on the town's roads and rails, the state machine they run on
		// (the StateEvent.PlaySmallRodeSmoke and NoEnergy states of a bus handed back from role play)
	}
}
