/*
 * Provides public Class and Object dump entry points marked Conditional("DEBUG"), so their calls
 * are left out of builds without that symbol. Both methods have empty bodies, and the private
 * helpers return an empty string.
 */
using System;
using System.Diagnostics;

public static class Dump {
	////////////////////////////////////////////////////////////////////////////
	//	public class
	////////////////////////////////////////////////////////////////////////////
	[Conditional("DEBUG")]
	public static void Class( object obj ){
	}
	
	static string _Class( object obj, int hierarchy=0 ){
		return string.Empty;
	}
	
	////////////////////////////////////////////////////////////////////////////
	//	method
	////////////////////////////////////////////////////////////////////////////
	
	[Conditional("DEBUG")]
	public static void Object( object obj ){
	}
	
	static string _Object( object obj, int hierarchy=0 ){
		return string.Empty;
	}
}
