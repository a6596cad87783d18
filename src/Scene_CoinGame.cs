/*
 * Coin game scene type that adds no members to IScene.
 */
using UnityEngine;

public class Scene_CoinGame : IScene
{
}
