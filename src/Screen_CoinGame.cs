/*
 * Coin game screen view that adds no members to MCView.
 */
using UnityEngine;

public class Screen_CoinGame : MCView
{
}
