/*
 * Abstract component base shared by the Twitter and Facebook handlers, declaring login, logout,
 * message and request members. DidLoginSuccess raises DidLoginSuccessEvent when it has subscribers
 * and ignores its string argument. OnDestroy drops the subscribers.
 */
using UnityEngine;
using MIRORIA.Net;

public abstract class SNSBase : MonoBehaviour
{
	public enum TypeName
	{
		Twitter,
		Facebook
	}
	
	protected enum LoginStatus
	{
		None,
		LoginStart,
		Login,
		Error
	}
	
	public System.Action DidLoginSuccessEvent;
	
	public abstract TypeName Type { get; }
	public abstract bool IsLogin { get; }
	public abstract string DefaultTweetMessage { get; }
	public abstract string DefaultInviteMessage { get; }
	
	
	public abstract void Login();
	public abstract void Logout();
	public abstract ReqApiBase TweetRequest(string message);
	
	/// <summary>
	/// Always true here.
	/// </summary>
	public bool IsCanTweet { get { return true; } }
	
	protected void Init()
	{

	}
	void OnDestroy()
	{
		// Releases the handlers so destroyed components don't keep subscribers alive.
		DidLoginSuccessEvent = null;
	}
	
	public void TweetSuccess()
	{
		
	}
	
	void DidLoginSuccess(string message)
	{
		if (DidLoginSuccessEvent != null)
		{
			DidLoginSuccessEvent();
		}
	}
}
