using UnityEngine;

/// <summary>
/// Stands for a while, then drives on: a bus handed back from role play (StateEvent ids).
/// </summary>
public class FSMStateTraffic_Pause : FSMState
{
	private City2Traffic traffic;
	private float pauseTime;
	private float timer;

	public FSMStateTraffic_Pause(City2Traffic traffic, int id, float pauseTime)
	{
		this.traffic = traffic;
		this.pauseTime = pauseTime;

		this.stateID = id;
	}

	public override void DoBeforeEntering()
	{
		timer = 0;
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		timer += Time.deltaTime;
		if (timer >= pauseTime)
		{
			traffic.TrafficFSMHelper.SetTransitionStateID(CharactorState.Drive);
		}
	}
}
