// Game-server stand-in: the players it keeps in memory, found by their sign-in id (dummy_id of
// DUMMY_LOGIN_PLAYER, open_id of the BRIDAFEN_* sign-in) and by the player id the client sends back.
using System;
using System.Collections.Generic;

namespace GameServer.State
{
	public sealed class GameState
	{
		public readonly Dictionary<string, Player> BySignInId = new Dictionary<string, Player>();
		public readonly Dictionary<int, Player> ById = new Dictionary<int, Player>();
		int nextId = 10001;

		/// <summary>
		/// The player signing in with that id; made (not yet created, IsCreated false) on the first sign-in.
		/// </summary>
		public Player SignIn(string signInId, out bool isNew)
		{
			Player p;
			isNew = !BySignInId.TryGetValue(signInId, out p);
			if (isNew) {
				p = new Player(nextId++, signInId);
				BySignInId[signInId] = p;
				ById[p.Id] = p;
			}
			return p;
		}

		public Player Find(int playerId)
		{
			Player p;
			return ById.TryGetValue(playerId, out p) ? p : null;
		}

		/// <summary>
		/// Unix seconds, the server clock the client aligns to (SYSTEM_GET_SERVER_TIME). Tests may
		/// move it with ClockOffset.
		/// </summary>
		public long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset; } }
		public long ClockOffset;

		/// <summary>
		/// The dice that choose what happens on the way of a run; tests may load them.
		/// </summary>
		public Random Dice = new Random();
	}
}
