/*
 * Base component for a scene object that SceneManager moves between its active and cached roots.
 * SceneManager.LoadScene calls OnActiveScene on the incoming scene and waits for its callback. It
 * then calls OnDeactiveScene on the outgoing scene and waits again, and finally calls DidLoadScene
 * on the incoming scene with the same options table. Subclasses start a transition through
 * GoToScene, which passes the subclass itself as the outgoing scene.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// シーンのUnityMBベース
/// </summary>
public class IScene : MonoBehaviour
{
	/// <summary>
	/// Nineteen distinct option key strings, "0" through "18", one per named option; a new key
	/// needs a value not already used here.
	/// </summary>
	public static readonly string OptionKey_TeamNumber				= "0";
	public static readonly string OptionKey_StartSequence			= "1";
	public static readonly string OptionKey_WorldNo					= "2";
	public static readonly string OptionKey_StageNo					= "3";
	public static readonly string OptionKey_MapId					= "4";
	public static readonly string OptionKey_NextScene               = "5";
	public static readonly string OptionKey_SelectTab               = "6";
	public static readonly string OptionKey_IsPioneerFinished		= "7";
    public static readonly string OptionKey_NotificationObject      = "8";
    public static readonly string OptionKey_SelectGabStatue         = "9";
    public static readonly string OptionKey_SelectMainMapQuest      = "10";
    public static readonly string OptionKey_PlayerId                = "11";
    public static readonly string OptionKey_UnitData                = "12";
    public static readonly string OptionKey_ItemData                = "13";
    public static readonly string OptionKey_SelectDailyLandmark     = "14";
    public static readonly string OptionKey_SelectGuerrillaLandmark = "15";
    public static readonly string OptionKey_SelectEventMapList      = "16";
    public static readonly string OptionKey_PictureBookForestMode  = "17";
    public static readonly string OptionKey_SelectForestShopTab     = "18";
    
    /// <summary>
    /// The default finishes immediately. An override must call didFinished at some point, because
    /// LoadScene polls for it every frame and no other transition can start until it does.
    /// </summary>
    public virtual void OnActiveScene( Hashtable option, System.Action didFinished )
	{
		if( didFinished != null ) didFinished();
	}
	
	public virtual void DidLoadScene( Hashtable option )
	{
	}
	
	public virtual void OnDeactiveScene( System.Action didFinished )
	{
		if( didFinished != null ) didFinished();
	}

	//次のシーンへ移動
	protected void GoToScene( string nextScene, Hashtable options = null, bool bCache = false )
	{
		SceneManager.SharedInstance.GoToScene( this, nextScene, options, bCache );
	}
}
