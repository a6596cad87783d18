/*
 * Instantiates the prefab once as a persistent object, unless an object with the prefab's name
 * already exists in the scene.
 */
using UnityEngine;

public class MCSingletonCreater : MonoBehaviour
{
	#region properties
	public GameObject m_prefab;
	#endregion properties
	void Awake()
	{
		GameObject makeObject = GameObject.Find( this.m_prefab.name );
		if ( makeObject == null )
		{
			makeObject = GameObject.Instantiate( this.m_prefab ) as GameObject;
			makeObject.name = this.m_prefab.name;
			DontDestroyOnLoad( makeObject );
		}
	}
}
