using System.Collections;
using UnityEngine;

/// <summary>
/// A panel of the UI. Hidden, it is inactive; shown, it rests in Normal or is moved out to Show,
/// from where MoveBack (or the automatic return) brings it back to Normal.
/// </summary>
public class UIPanel : MonoBehaviour
{
	public enum UIPanelState
	{
		Hide,
		Normal,
		Show
	}

	// Seconds a panel shown with autoBack stays moved out.
	private const float AutoBackTime = 3.0f;

	[SerializeField]
	private UIPanelType type;

	private Coroutine stateCoroutine;

	public UIPanelType Type {
		get {
			return this.type;
		}
	}

	public UIPanelState CurrentState { get; private set; }

	/// <summary>
	/// Sets the state only: the overridable hide and enable methods of the subclasses need their
	/// own initialisation, which runs after this.
	/// </summary>
	public virtual void Initialize()
	{
		this.CurrentState = UIPanelState.Hide;
	}

	public virtual void ShowPanel(bool moveOut, bool autoBack, float delay = 0.0f)
	{
		StopStateCoroutine();

		this.gameObject.SetActive(true);

		this.stateCoroutine = StartCoroutine(DoShowPanel(moveOut, autoBack, delay));
	}

	private IEnumerator DoShowPanel(bool moveOut, bool autoBack, float delay)
	{
		if (delay > 0.0f) {
			yield return new WaitForSeconds(delay);
		}

		ChangeState(moveOut ? UIPanelState.Show : UIPanelState.Normal);

		if (moveOut && autoBack) {
			yield return new WaitForSeconds(AutoBackTime);

			ChangeState(UIPanelState.Normal);
		}

		this.stateCoroutine = null;
	}

	public virtual void HidePanel()
	{
		StopStateCoroutine();

		ChangeState(UIPanelState.Hide);

		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Brings a moved-out panel back to Normal after delay seconds. A panel in another state
	/// stays as it is.
	/// </summary>
	public void MoveBack(float delay)
	{
		if (this.CurrentState != UIPanelState.Show || !this.gameObject.activeInHierarchy) {
			return;
		}

		StopStateCoroutine();

		this.stateCoroutine = StartCoroutine(DoShowPanel(false, false, delay));
	}

	private void StopStateCoroutine()
	{
		if (this.stateCoroutine != null) {
			StopCoroutine(this.stateCoroutine);
			this.stateCoroutine = null;
		}
	}

	private void ChangeState(UIPanelState state)
	{
		if (this.CurrentState == state) {
			return;
		}

		this.CurrentState = state;

		// TODO: The town's UI and camera: element palette, buttons, day and night, Home, the camera
		// (slide the panel between its hidden, normal and moved-out places).
		OnStateChanged(state);
	}

	protected virtual void OnStateChanged(UIPanelState state)
	{
	}
}
