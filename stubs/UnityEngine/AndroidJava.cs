// Stand-in for Unity's bridge to Java on the device (AndroidJavaObject, AndroidJavaClass). There is
// no Java plugin here: calls do nothing and answer the type's default value.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject( string className, params object[] args ) { }

		public void Call( string methodName, params object[] args ) { }
		public ReturnType Call<ReturnType>( string methodName, params object[] args ) { return default( ReturnType ); }
		public void CallStatic( string methodName, params object[] args ) { }
		public ReturnType CallStatic<ReturnType>( string methodName, params object[] args ) { return default( ReturnType ); }
		public FieldType GetStatic<FieldType>( string fieldName ) { return default( FieldType ); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass( string className ) : base( className ) { }
	}
}
