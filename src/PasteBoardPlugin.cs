/*
 * Reads and writes the clipboard through static members of an Android plugin class. Set and Get
 * start the work, and the matching IsSetFinished and IsGetFinished flags must be polled. GetClip
 * should only be read after IsGetFinished reports true.
 */
using UnityEngine;

	
public static class PasteBoardPlugin 
{
	
	static AndroidJavaObject _pbObj = null;
	static AndroidJavaObject pbObj
	{
		get
		{
			if( null == _pbObj )
			{
				_pbObj = new AndroidJavaObject("jp.co.meldavel.pasteboardplugin.PasteBoardPlugin");
			}
			return _pbObj;
		}
	}

	public static bool Set( string str )
	{
		return pbObj.CallStatic<bool>("Set", str);	
	}

	public static bool IsSetFinished()
	{
		return pbObj.GetStatic<bool>("isSetFinished");	
	}

	public static void Get()
	{
		pbObj.CallStatic("Get");	
	}
	public static bool IsGetFinished()
	{
		return pbObj.GetStatic<bool>("isGetFinished");	
	}
	public static string GetClip()
	{
		return pbObj.GetStatic<string>("strGetClip");	
	}
}
