/*
 * Animates the tank gauge dropping from the current food level by the amount an action uses. It
 * then shows a first-time tutorial and reports completion through OnFinish before destroying
 * itself. Init snapshots FoodNow and FoodMax. OnFinishAnimation starts the _StartFall coroutine,
 * which moves delta from 0 to 1 and redraws through UpdateParameter each frame.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using MIRORIA;
using MIRORIA.Net;

public class Dialog_TankFall : MonoBehaviour
{
	public UILabel	labelTankNum;
	public UISlider	sliderTankBar;

	// 閉じる時に呼ばれるイベント.
	public System.Action	OnFinish;

	int total;
	int use;
	int max;
	float delta;

	public void Init(int _use)
	{
		MIRORIA.Net.RocPlayerSync playerSync = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocPlayerSync) as MIRORIA.Net.RocPlayerSync;
		
		total = playerSync.FoodNow;
		use = _use;
		max = playerSync.FoodMax;
		delta = 0;
		
		UpdateParameter();
	}

	/// <summary>
	/// アニメーション終了時に呼ばれて、数値変化処理をスタートさせる
	/// </summary>
	public void OnFinishAnimation()
	{
		// The coroutine is started by its method name, so that string must match _StartFall.
		StartCoroutine("_StartFall");
	}

	/// <summary>
	/// 数値変化の処理
	/// </summary>
	IEnumerator _StartFall() {
		// しばらく待ってから
		yield return new WaitForSeconds(0.5f);

		// 数値変化スタート
		while(delta < 1.0f) {
			if (Input.GetMouseButtonDown(0))
			{
				delta = 1.0f;
			}
			else
			{
				// Steps of 1/15 finish the drop in about 15 frames; a mouse click jumps straight
				// to the end.
				delta += 1.0f / 15.0f;// 15Fで終了
				if(delta > 1.0f)
					delta = 1.0f;
			}
			
			UpdateParameter();
			yield return null;
		}

		// チュートリアルノ表示
		TutorialController.FirstTimeExp(gameObject, MIRORIA.FirstTimeExpType.TANK_FALL);
		while (TutorialController.IsPlayingFirstTimeExp) {
			yield return null;
		}

		UICamera.allowInput = false;

		// ちょっと待ってから
		yield return new WaitForSeconds(1.5f);

		// 終了コールバック
		if (OnFinish != null) {
			OnFinish();
		}
		GameObject.Destroy(this.gameObject);
	}

	// パラメータ更新
	void UpdateParameter()
	{
		// delta scales the used amount: with total 100, use 30, max 200 and delta 0.5 the value is
		// 85, shown as 85/200 with the slider at 0.425.
		int value = (int)(total - use * delta);

		labelTankNum.text = value + "/" + max;

		sliderTankBar.value = (float)value / (float)max;
	}
}
