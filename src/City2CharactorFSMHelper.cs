using UnityEngine;

/// <summary>
/// Runs a character's state machine: the owner ticks it from Update and FixedUpdate.
/// </summary>
public class City2CharactorFSMHelper
{
	protected City2Charactor owner;
	protected FSMSystem fsmSystem;

	public FSMSystem FsmSystem
	{
		get { return fsmSystem; }
	}

	public City2CharactorFSMHelper(City2Charactor owner)
	{
		this.owner = owner;
		fsmSystem = new FSMSystem();
	}

	/// <summary>
	/// Reason may switch the state, so the state is read again before Execute.
	/// </summary>
	public virtual void OnUpdateFSM()
	{
		if (fsmSystem.CurrentState == null)
		{
			return;
		}

		GameObject npc = owner.gameObject;

		fsmSystem.CurrentState.Reason(npc);
		fsmSystem.CurrentState.Execute(npc);
	}

	public virtual void OnFixedUpdateFSM()
	{
	}

	public virtual FSMState SetTransitionStateID(int id)
	{
		return fsmSystem.SetState(id);
	}
}
