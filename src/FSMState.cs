using UnityEngine;

/// <summary>
/// One state of a character state machine, known by its int id.
/// </summary>
public abstract class FSMState
{
	protected int stateID;

	public int ID
	{
		get { return stateID; }
	}

	public virtual void DoBeforeEntering()
	{
	}

	public virtual void DoBeforeLeaving()
	{
	}

	/// <summary>
	/// Decides whether to leave the state; runs before Execute each frame.
	/// </summary>
	public abstract void Reason(GameObject npc);

	public abstract void Execute(GameObject npc);
}
