using UnityEngine;

public static class StatusBarController 
{

	/// <summary>
	/// Both methods have empty bodies, so calling them changes nothing.
	/// </summary>
	public static void Hidden()
	{
	}
	public static void Show()
	{
	}
} 
