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
		fsmSystem.AddState(new FSMStateTraffic_Pause(traffic, StateEvent.PlaySmallRodeSmoke, 1f));
		fsmSystem.AddState(new FSMStateTraffic_Pause(traffic, StateEvent.NoEnergy, 2f));
	}
}
