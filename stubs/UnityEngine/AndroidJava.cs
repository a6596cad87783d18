// Stand-in for Unity's bridge to Java on the device (AndroidJavaObject, AndroidJavaClass). A Java
// class is stood in by the loaded C# class of the same full name, if there is one (a device plugin's
// stand-in, e.g. jp.co.nc.localnotificationplugin.LocalNotificationPlugin in stubs/Plugins): an
// object makes an instance of it, and calls go to its methods of that name. Any other class has no
// plugin here: calls do nothing and answer the type's default value.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly Type m_Class;
		readonly object m_Instance;

		public AndroidJavaObject( string className, params object[] args ) : this( className, true, args ) { }

		protected AndroidJavaObject( string className, bool isInstance, object[] args )
		{
			foreach( Assembly asm in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( m_Class == null && !asm.IsDynamic ) m_Class = asm.GetType( className );
			}
			if( m_Class != null && isInstance ) m_Instance = Activator.CreateInstance( m_Class, args );
		}

		public void Call( string methodName, params object[] args ) { Invoke( m_Instance, methodName, args ); }
		public ReturnType Call<ReturnType>( string methodName, params object[] args ) { return Answer<ReturnType>( Invoke( m_Instance, methodName, args ) ); }
		public void CallStatic( string methodName, params object[] args ) { Invoke( null, methodName, args ); }
		public ReturnType CallStatic<ReturnType>( string methodName, params object[] args ) { return Answer<ReturnType>( Invoke( null, methodName, args ) ); }

		public FieldType GetStatic<FieldType>( string fieldName )
		{
			FieldInfo f = m_Class == null ? null : m_Class.GetField( fieldName, BindingFlags.Public | BindingFlags.Static );
			return Answer<FieldType>( f == null ? null : f.GetValue( null ) );
		}

		static T Answer<T>( object value ) { return value is T ? (T)value : default( T ); }

		/// <summary>The plugin's method of that name taking that many arguments; null when there is none.</summary>
		object Invoke( object target, string methodName, object[] args )
		{
			if( m_Class == null ) return null;
			BindingFlags flags = BindingFlags.Public | ( target == null ? BindingFlags.Static : BindingFlags.Instance );
			foreach( MethodInfo m in m_Class.GetMethods( flags ) )
			{
				if( m.Name == methodName && m.GetParameters().Length == args.Length ) return m.Invoke( target, args );
			}
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className ) : base( className, false, new object[0] ) { }
	}
}
