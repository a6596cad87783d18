/*
 * Shows a character in one of two poses by keeping that pose's root at the origin and moving every
 * other root far away, instead of switching objects on and off. Init must run before any other
 * member: it builds the state-to-sprite and state-to-root maps, caches all child widgets (inactive
 * ones included) and parks every root under State.None. SetAtlas, AddDepth and ChangeState then
 * work only through those maps. OnEnable and OnDisable just forward to delegates that the owner
 * assigns.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharaView : MonoBehaviour {
	public UISprite spriteWalk;
	public UISprite spriteWait;
	public UISprite spriteSleep;
	public UISprite spriteJump;
	public GameObject goWaitRoot;
	public GameObject goWalkRoot;
	public GameObject goTeamShadow;

	public System.Action OnEnableDelegate;
	public System.Action OnDisableDelegate;

	Dictionary<State, UISprite> sprites;
	Dictionary<State, Transform> objs;
	State currentState;
	UIWidget[] allWidgets;

	public enum State
	{
		None,
		Wait,
		Walk,
	}
	


	public void Init() {
		sprites = new Dictionary<State, UISprite>()
		{
			{State.None, null},
			{State.Wait, spriteWait},
			{State.Walk, spriteWalk},
		};
		objs = new Dictionary<State, Transform>()
		{
			{State.None, null},
			{State.Wait, goWaitRoot.transform},
			{State.Walk, goWalkRoot.transform},
		};

		allWidgets = GetComponentsInChildren<UIWidget>(true);
		currentState = State.None;
		// Under None every non-null root is moved to (10000,10000), so nothing is visible until
		// ChangeState picks a pose.
		ChangeActiveObject(currentState);
	}

	public void SetAtlas(UIAtlas atlas)
	{
		if(atlas == null) { return; }

		foreach(UISprite sprite in sprites.Values){
			if(sprite == null) { continue; }
			sprite.atlas = atlas;
			UISpriteAnimation anim = sprite.GetComponent<UISpriteAnimation>();
			// After the atlas is swapped, the animation rebuilds its sprite list so it reads
			// frames from the new atlas.
			if(anim != null) { anim.RebuildSpriteList(); }
		}
	}
	
	public void AddDepth(int add) {
		foreach(Transform obj in objs.Values) {
			if(obj == null) { continue; }
			foreach( UIWidget widget in obj.GetComponentsInChildren<UIWidget>() ) {
				widget.depth += add;
			}
		}
	}

	public void ChangeState( State newState ) {
		// Asking for the current state again does nothing, so roots are not moved back every
		// frame.
		if (currentState == newState) {
			return;
		}
		currentState = newState;
		ChangeActiveObject(newState);
	}
	
	public void ParentChanged()
	{
		foreach(UIWidget widget in allWidgets) {
			widget.ParentHasChanged();
		}
	}
	
	void ChangeActiveObject (State state) {
		foreach( KeyValuePair<State, Transform> kv in objs ) {
			if(kv.Value == null) { continue; }
			// Example for Walk: the walk root goes to (0,0,0) and the wait root to
			// (10000,10000,0); the None entry has a null root and is skipped.
			kv.Value.localPosition = kv.Key == state ? Vector3.zero : new Vector3(10000,10000);
		}
	}

	void OnEnable() {
		if(OnEnableDelegate != null) { OnEnableDelegate();}
	}
	
	void OnDisable() {
		if(OnDisableDelegate != null) { OnDisableDelegate(); }
	}
}
