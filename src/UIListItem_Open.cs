/*
 * Makes a list row that can be swiped horizontally between closed (x 0) and open (x -432). Drag
 * deltas are stored in OnDrag and applied in Update, which clamps the position. When the row is
 * not pressed and not tweening, Update either snaps the row open or closed or tweens it back. A
 * static reference ensures that opening one row first closes the row that was open, so at most one
 * row is open at a time. DidChangeEvent reports each change of open state.
 */
using UnityEngine;


public class UIListItem_Open : MCView
{

	/// <summary>
	/// Shared by all rows. It holds the single row that is currently open, or null.
	/// </summary>
	private static UIListItem_Open OpenListItem;

	private bool bPress;
	public bool b_open;

	public event System.Action<bool> DidChangeEvent;

	private Vector3 m_dragDelta;
	private Camera m_camera;
	

	public static bool IsOpen() {
		return null != OpenListItem;
	}

	// Use this for initialization
	void Start () {

		UICamera c = UICamera.FindCameraForLayer(0);
		if (null != c) {
			m_camera = c.cachedCamera;
		}
	}
	
	// Update is called once per frame
	void Update () {

		// A stored drag is applied once and then cleared, so each drag event moves the row only
		// once.
		this.transform.localPosition += m_dragDelta;
		m_dragDelta = Vector3.zero;
		if (this.transform.localPosition.x > 0) {
			this.transform.localPosition = new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z);
		}
		else if (this.transform.localPosition.x < -432) {
			this.transform.localPosition = new Vector3(-432, this.transform.localPosition.y, this.transform.localPosition.z);
		}

		// While the row is pressed, any running tween is stopped so that the finger alone moves
		// it.
		if (IsPress()) {
			MoveStop();
			return;
		}
		if (IsPlaying()) {
			return;
		}
		if (false == b_open) {
			// A closed row dragged past -100 opens. A smaller drag springs back, so -150 opens and
			// -50 returns to 0.
			if (this.transform.localPosition.x < -100) {
				OpenListBase(this);
				return;
			}
			else if (this.transform.localPosition.x < -1) {
				TweenPosition.Begin (this.gameObject, 0.1f, new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z));
				return;
			}
		}
		else {
			// An open row dragged right past -356, which is 76 units from fully open, closes.
			// Otherwise it tweens back to -432.
			if (this.transform.localPosition.x > -356) {
				CloseListBase();
				return;
			}
			else if (this.transform.localPosition.x > -432) {
				TweenPosition.Begin (this.gameObject, 0.1f, new Vector3(-432, this.transform.localPosition.y, this.transform.localPosition.z));
			}
		}

	}


	bool IsPress()
	{
		return bPress;
	}

	bool IsPlaying()
	{
		TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
		if (null == tween) {
		}
		else if (tween.enabled == true) {
			return true;
		}
		return false;
	}
	void MoveStop()
	{
		TweenPosition tween = this.gameObject.GetComponent<TweenPosition>();
		if (null != tween) {
			tween.enabled = false;
		}
	}

	/// <summary>
	/// Closes whichever row is open before recording the new one, which keeps at most one row open.
	/// </summary>
	public void OpenListBase(UIListItem_Open item)
	{
		CloseListBase();
		OpenListItem = item;
		OpenListItem.OpenList();
	}
	public void CloseListBase()
	{
		if (null == OpenListItem) {
			return;
		}
		OpenListItem.CloseList();
		OpenListItem = null;
	}

	void OnPress(bool isFlag)
	{
		bPress = isFlag;
	}
	void OnDrag(Vector2 delta)
	{
		// Turns the pixel drag into a fraction of the screen. Scaling that fraction by 640 means a
		// drag across the full screen width moves the row 640 units, and a quarter-width drag
		// moves it 160.
		var delta_world = m_camera.ScreenToViewportPoint(new Vector3(delta.x, delta.y, 0)) - m_camera.ScreenToViewportPoint(new Vector3(0, 0, 0));

		m_dragDelta = new Vector3(640 * delta_world.x, 0.0f, 0.0f);
	}

	public void OpenList()
	{
		// The early return prevents DidChangeEvent from firing again when the state does not
		// change.
		if (true == b_open) {
			return;
		}
		b_open = true;

		TweenPosition.Begin (this.gameObject, 0.1f, new Vector3(-432, this.transform.localPosition.y, this.transform.localPosition.z));

		if (null != DidChangeEvent) {
			DidChangeEvent(b_open);
		}
	}

	public void CloseList()
	{
		if (false == b_open) {
			return;
		}
		b_open = false;

		TweenPosition.Begin (this.gameObject, 0.1f, new Vector3(0, this.transform.localPosition.y, this.transform.localPosition.z));

		if (null != DidChangeEvent) {
			DidChangeEvent(b_open);
		}
	}

	public void DidTap()
	{
		if (b_open == true) {
			CloseListBase();
		}
		else {
			OpenListBase(this);
		}
	}
}
