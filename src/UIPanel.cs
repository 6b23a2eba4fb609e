using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A panel of the UI. Hidden, it is inactive; shown, it rests in Normal at its place in the scene
/// or slides by moveOutOffset to Show, from where MoveBack (or the automatic return) brings it
/// back to Normal.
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

	private const float MoveTime = 0.3f;

	[SerializeField]
	private UIPanelType type;

	// Local offset from the Normal place to the Show place.
	[SerializeField]
	private Vector3 moveOutOffset;

	private Vector3 normalPosition;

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
		this.normalPosition = this.transform.localPosition;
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

		this.transform.DOKill();

		if (state == UIPanelState.Hide) {
			this.transform.localPosition = this.normalPosition;
		} else {
			this.transform.DOLocalMove(state == UIPanelState.Show ? this.normalPosition + this.moveOutOffset : this.normalPosition, MoveTime).SetEase(Ease.OutBack);
		}

		OnStateChanged(state);
	}

	protected virtual void OnStateChanged(UIPanelState state)
	{
	}
}
