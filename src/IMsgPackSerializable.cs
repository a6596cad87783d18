/*
 * Implementers convert themselves to and from an object array for MsgPack exchange.
 */
using UnityEngine;

/// <summary>
/// MsgPackでやり取りする構造体が継承するやつだよ
/// </summary>
public interface IMsgPackSerializable
{
	object[] Pack();
	void Unpack( object[] list );
}
