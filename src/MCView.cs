/*
 * MCView builds lookups from child object names to NGUI labels, buttons, sprites and SysFont
 * labels. Each dictionary is built only when its InitInternal method runs, and stays null until
 * then. The Remove methods destroy a registered child and drop its key. IsVisible and
 * IsEnableButton switch every panel and button under the view. MCSimpleView only makes the
 * initializers public.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets outside code build the lookups, since the base class keeps its initializers protected.
/// </summary>
public class MCSimpleView : MCView
{
	public void InitLabel() { InitInternalLabel(); }
	public void InitButton() { InitInternalButton(); }
	public void InitSprite() { InitInternalSprite(); }
	public void InitSysFontLabel() { InitInternalSysFontLabel(); }
}

public class MCView : MonoBehaviour
{
	/// <summary>
	/// Empties only the lookups that were built and marks the view destroyed; the child objects
	/// themselves are not destroyed here.
	/// </summary>
	protected virtual void OnDestroy() { 
		if (Labels != null)
			Labels.Clear();
		if (Buttons != null)
			Buttons.Clear();
		if (Sprites != null)
			Sprites.Clear();
		if (SysFontLabels != null)
			SysFontLabels.Clear();
		IsDestroyed = true;
	}


	/// <summary>
	/// Each lookup is null until its InitInternal method has run, so callers must initialize before
	/// indexing into it.
	/// </summary>
	public Dictionary<string, UIButtonMessage> Buttons { get; private set; }
	public Dictionary<string, UILabel> Labels { get; private set; }
	public Dictionary<string, UISprite> Sprites { get; private set; }
	public Dictionary<string, UISysFontLabel> SysFontLabels { get; private set; }
	
	/// <summary>
	/// 破棄されていれば true
	/// </summary>
	public bool IsDestroyed { get; private set; }

	/// <summary>
	/// Label リソースの初期化(アクセス方法はターゲットのオブジェクト名)
	/// </summary>
	protected void InitInternalLabel()
	{
		// Repeat calls return early, so children added after the first call are never picked up.
		if (Labels != null)
			return;
		Labels = new Dictionary<string, UILabel>();
		// Passing true includes children that are inactive at this moment.
		UILabel[] list = GetComponentsInChildren<UILabel>(true);
		foreach (UILabel label in list) {
			// When two children share a name, only the first one returned is kept, and the later
			// ones cannot be reached by key.
			if ( Labels.ContainsKey(label.gameObject.name) )
				continue;
			Labels.Add(label.gameObject.name, label);
		}
	}
	
	/// <summary>
	/// Label 登録したリソースを削除
	/// </summary>
	protected void RemoveLabel(string key)
	{
		if (Labels == null || !Labels.ContainsKey(key)) return;
		// Destroys the child's whole GameObject, not just the component, and then removes the key;
		// unknown keys are ignored.
		Destroy(Labels[key].gameObject);
		Labels.Remove(key);
	}
	
	/// <summary>
	/// Button リソースの初期化(アクセス方法はターゲットのオブジェクト名)
	/// </summary>
	protected void InitInternalButton()
	{
		if (Buttons != null)
			return;
		Buttons = new Dictionary<string, UIButtonMessage>();
		UIButtonMessage[] list = GetComponentsInChildren<UIButtonMessage>(true);
		foreach (UIButtonMessage button in list) {
			if ( Buttons.ContainsKey(button.gameObject.name) )
				continue;
			Buttons.Add(button.gameObject.name, button);
		}
	}
	
	/// <summary>
	/// Button 登録したリソースを削除
	/// </summary>
	protected void RemoveButton(string key)
	{
		if (Buttons == null || !Buttons.ContainsKey(key)) return;
		Destroy(Buttons[key].gameObject);
		Buttons.Remove(key);
	}
	
	/// <summary>
	/// Sprite リソースの初期化(アクセス方法はターゲットのオブジェクト名)
	/// </summary>
	protected void InitInternalSprite()
	{
		if (Sprites != null)
			return;
		Sprites = new Dictionary<string, UISprite>();
		UISprite[] list = GetComponentsInChildren<UISprite>(true);
		foreach (UISprite sprite in list) {
			if ( Sprites.ContainsKey(sprite.gameObject.name) )
				continue;
			Sprites.Add(sprite.gameObject.name, sprite);
		}
	}
	
	/// <summary>
	/// Sprite 登録したリソースを削除
	/// </summary>
	protected void RemoveSprite(string key)
	{
		if (Sprites == null || !Sprites.ContainsKey(key)) return;
		Destroy(Sprites[key].gameObject);
		Sprites.Remove(key);
	}
	
	/// <summary>
	/// SysFontLabel リソースの初期化(アクセス方法はターゲットのオブジェクト名)
	/// </summary>
	protected void InitInternalSysFontLabel()
	{
		if (SysFontLabels != null)
			return;
		SysFontLabels = new Dictionary<string, UISysFontLabel>();
		UISysFontLabel[] list = GetComponentsInChildren<UISysFontLabel>(true);
		foreach (UISysFontLabel sprite in list) {
			if ( SysFontLabels.ContainsKey(sprite.gameObject.name) )
				continue;
			SysFontLabels.Add(sprite.gameObject.name, sprite);
		}
	}
	
	/// <summary>
	/// SysFontLabel 登録したリソースを削除
	/// </summary>
	protected void RemoveSysFontLabel(string key)
	{
		if (SysFontLabels == null || !SysFontLabels.ContainsKey(key)) return;
		Destroy(SysFontLabels[key].gameObject);
		SysFontLabels.Remove(key);
	}
	
	// ボタンを押せるかどうか
	public bool IsEnableButton 
	{
		set 
		{
			// The property is set-only. The value reaches every UIButton and UIImageButton
			// underneath, including inactive ones.
			var btns = GetComponentsInChildren<UIButton>(true);
			foreach( var btn in btns )
			{
				btn.isEnabled = value;
			}
			var ibtns = GetComponentsInChildren<UIImageButton>(true);
			foreach( var ibtn in ibtns )
			{
				ibtn.isEnabled = value;
			}
		}
	}

	// これ以下の全てのＵＩが表示、非表示になる変数
	public bool IsVisible
	{
		set
		{
			var panels = GetComponentsInChildren<UIPanel>(true);
			foreach( var panel in panels )
			{
				panel.enabled = value;
			}
			// Buttons follow the same value, so hiding also disables them and showing re-enables
			// them.
			IsEnableButton = value;
		}
	}
}
