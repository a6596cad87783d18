/*
 * Scrolls a SysFont label as a repeating ticker. One coroutine cycle eases the label in from 640
 * units right of its start, waits, slides it left by moveSpeed per frame until its right edge
 * passes -320, then waits again. ResetPosition restarts the cycle from the right, and it runs both
 * from Start and whenever the object is re-enabled.
 */
using UnityEngine;
using System.Collections;

public class UITextTicker : MonoBehaviour {
    /// <summary>
    /// TextState exposes which phase of the cycle is running.
    /// </summary>
    public enum State
    {
        None,
        Appear,
        DisappearWait,
        Disappear,
        AppearWait,
    }

    public UISysFontLabel label;    // 対象のLabel(nullならLabelを検索)
	public float moveSpeed = 1.0f;			// スクロールの速さ
	public float disappearWaitSeconds = 2.0f;	// 文章が出現しきった後の待ち時間
    public float appearWaitSeconds = 2.0f;      // 文章が消えた後の待ち時間

    /// <summary>
    /// The start x is truncated to an integer when it is stored.
    /// </summary>
    int init_x;             // 初期座標
    float curr_x;   		// 文章でスクロールさせているからの移動距離計算用

	public State TextState { get; private set; }

    public bool IsStarted { get; private set; }

    void Start()
    {
        if (label == null)
            label = gameObject.GetComponent<UISysFontLabel>();

        if (label != null)
        {
            // The start x is read once, so later moves of the label are not picked up.
            init_x = (int) label.transform.localPosition.x;
            ResetPosition();
        }

        IsStarted = true;
    }

    void OnEnable()
    {
        // OnEnable can run before Start, and Start does its own reset, so this guard avoids a
        // reset before init_x is known.
        if (!IsStarted)
            return;
        ResetPosition();
    }

	// テキストの更新
	IEnumerator UpdateText()
	{
		// The loop never ends on its own and stops only through StopAllCoroutines or when the
		// object is disabled.
		while (true) {
			TextState = State.Appear;
			// テキストの出現処理
			yield return StartCoroutine(Appear());
	
			// テキストの出現しきった後の待ち時間
			TextState = State.DisappearWait;
			if (disappearWaitSeconds > 0.0f)
				yield return new WaitForSeconds(disappearWaitSeconds);
			
			// テキストが消える処理
			TextState = State.Disappear;
			yield return StartCoroutine(Disappear());

		    TextState = State.AppearWait;
		    if (appearWaitSeconds > 0.0f)
		        yield return new WaitForSeconds(appearWaitSeconds);
        }
	}
	
	// テキストの出現処理
	IEnumerator Appear()
	{
		//　徐々にテキストが出現する。
		while (true)
		{
            // Each step covers 4% of the remaining distance, with a minimum of 1. For example,
            // from 640 the first step is 25.6; below 25 every step is 1.
            var sub = curr_x * 0.04f;
            if (Mathf.Abs(sub) < 1.0f)
                sub = 1.0f;
			curr_x -= sub;	// 小数点対策の為、変数curr_xで計算用座標を保持しておく
			// Overshooting is clamped to 0 so that Disappear starts from the resting position.
			if ( curr_x < 0 ) {
				// 出現しきった
				curr_x = 0;
				break;
			}
			var v = label.transform.localPosition;
			v.x = init_x + curr_x;
			label.transform.localPosition = v;
			
			yield return null;
		}
	}
	
	// テキストが消える処理
	IEnumerator Disappear()
	{
		while (true) {
			// The step is per frame, not per second, so speed follows the frame rate.
			curr_x -= moveSpeed;
			var v = label.transform.localPosition;
			v.x = init_x + curr_x;
			label.transform.localPosition = v;
			
			yield return null;
			
			// Checked after the frame yields, so the last position is shown. Resetting to 640
			// makes the next Appear start from the right.
			if ( init_x + curr_x + label.width < -320.0f ) {
				// 文字が消えきったので終了
				curr_x = 640;
				break;
			}
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void ResetPosition()
	{
        if (label == null)
		    return;
	
		// The label starts 640 units right of its resting x.
		curr_x = 640;
		var v = label.transform.localPosition;
		v.x = init_x + curr_x;
		label.transform.localPosition = v;
		
		// Stopping first means only one cycle runs, even when ResetPosition is called repeatedly.
		StopAllCoroutines();
		StartCoroutine("UpdateText");
	}
}
