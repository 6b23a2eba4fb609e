using System.Collections.Generic;

/// <summary>
/// Holds the states of one character; the first state added is the current one.
/// </summary>
public class FSMSystem
{
	private List<FSMState> states = new List<FSMState>();
	private FSMState currentState;

	public FSMState CurrentState
	{
		get { return currentState; }
	}

	/// <summary>
	/// 0 while there is no state.
	/// </summary>
	public int CurrentStateID
	{
		get { return currentState != null ? currentState.ID : 0; }
	}

	/// <summary>
	/// The id of the state left by the last switch.
	/// </summary>
	public int PreviousStateID { get; set; }

	/// <summary>
	/// A second state with the same id is ignored.
	/// </summary>
	public void AddState(FSMState state)
	{
		if (state == null || FindState(state.ID) != null)
		{
			return;
		}

		states.Add(state);

		if (currentState == null)
		{
			currentState = state;
		}
	}

	/// <summary>
	/// Leaves the current state and enters the one with this id, and returns it. An unknown id
	/// changes nothing and returns null; the current id returns the current state without leaving
	/// and entering it again.
	/// </summary>
	public FSMState SetState(int id)
	{
		FSMState next = FindState(id);

		if (next == null)
		{
			return null;
		}

		if (next == currentState)
		{
			return currentState;
		}

		if (currentState != null)
		{
			PreviousStateID = currentState.ID;
			currentState.DoBeforeLeaving();
		}

		// Set before entering, so a transition made inside DoBeforeEntering wins.
		currentState = next;
		next.DoBeforeEntering();

		return next;
	}

	private FSMState FindState(int id)
	{
		for (int i = 0; i < states.Count; i++)
		{
			if (states[i].ID == id)
			{
				return states[i];
			}
		}

		return null;
	}
}
