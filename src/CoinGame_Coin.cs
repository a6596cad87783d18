/*
 * Coin view that destroys its own GameObject when DidTap runs.
 */
using UnityEngine;

public class CoinGame_Coin : MCView
{
	void Start()
    {
	}

    // タップしたら終わり
    void DidTap()
    {
        Destroy( this.gameObject );
    }
}
