/// <summary>
/// Already on a zebra crossing when an animal asks to cross: keeps driving until the crossing
/// releases it (Drive) on leaving.
/// </summary>
public class FSMStateTraffic_WaitZebra : FSMStateTraffic_Drive
{
	public FSMStateTraffic_WaitZebra(City2Traffic traffic) : base(traffic)
	{
		this.stateID = CharactorState.TrafficWaitZebra;
	}
}
