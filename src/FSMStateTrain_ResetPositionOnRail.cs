using UnityEngine;

/// <summary>
/// Puts the train on a random rail of the connected rails, then runs on (FollowingPath); tries
/// again each frame while there is none.
/// </summary>
public class FSMStateTrain_ResetPositionOnRail : FSMState
{
	private City2Train train;

	public FSMStateTrain_ResetPositionOnRail(City2Train train)
	{
		this.train = train;

		this.stateID = 2012;
	}

	public override void DoBeforeEntering()
	{
	}

	public override void DoBeforeLeaving()
	{
	}

	public override void Reason(GameObject npc)
	{
	}

	public override void Execute(GameObject npc)
	{
		if (train.TransformHelper.TryFindNewRailTargetNode())
		{
			train.TransformHelper.ResetTrafficPosition();
			train.TrainFSMHelper.SetTransitionStateID(2011);
		}
	}
}
