// Game-server stand-in: friends, invitations and the SNS posts (their daily presents).
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Social
	{
		static Rec FriendList(Request q, Player p, int offset, int count)
		{
			var list = new List<Rec>();
			int i = 0;
			foreach (var kv in p.Friends) {
				if (i++ < offset || list.Count >= count) {
					continue;
				}
				Player other = q.State.Find(kv.Key);
				list.Add(Rec.Of("RocFriendInfo", new { State = (int)kv.Value[0], TargetOpenId = other == null ? "" : other.SignInId, TargetPlayerId = kv.Key,
					UnitedDatetime = kv.Value[1] }));
			}
			return Rec.Of("RocFriendList", new { FriendList = list });
		}

		/// <summary>
		/// The friends (and asks) of the player, or of another (target_player_id).
		/// </summary>
		[Api("friend_get_list")]
		static void GetList(Request q, Reply r)
		{
			Player p = q.Me;
			int target = q.Int("target_player_id");
			Player who = target == 0 ? p : q.State.Find(target);
			if (who == null) {
				throw new ApiError(ResultCode.FRIEND_NOT, "no player " + target);
			}
			r.Add(FriendList(q, who, q.Int("offset", 0, int.MaxValue), q.Int("count", 0, 1000)));
		}

		static Player Other(Request q, Player p)
		{
			Player other = q.State.Find(q.Int("target_player_id"));
			if (other == null || other == p) {
				throw new ApiError(ResultCode.FRIEND_NOT, "no such player");
			}
			return other;
		}

		[Api("friend_application")]
		static void Application(Request q, Reply r)
		{
			Player p = q.Me;
			Player other = Other(q, p);
			if (p.Friends.ContainsKey(other.Id)) {
				throw new ApiError(ResultCode.FRIEND_NOT, "already asked or friends");
			}
			if (other.Friends.Count >= other.FriendMax || p.Friends.Count >= p.FriendMax) {
				throw new ApiError(ResultCode.FRIEND_FULL, "friend list full");
			}
			long now = q.State.Now;
			p.Friends[other.Id] = new long[] { 1, now };
			other.Friends[p.Id] = new long[] { 2, now };
			r.Add(FriendList(q, p, 0, 1000));
		}

		/// <summary>
		/// Answers an ask (answer_type 1 yes, 2 no).
		/// </summary>
		[Api("friend_answer")]
		static void Answer(Request q, Reply r)
		{
			Player p = q.Me;
			Player other = Other(q, p);
			int answer = q.Int("answer_type", 1, 3);
			long[] mine;
			if (!p.Friends.TryGetValue(other.Id, out mine) || mine[0] != 2) {
				throw new ApiError(ResultCode.FRIEND_NOT, "no ask from " + other.Id);
			}
			long now = q.State.Now;
			if (answer == 1) {
				p.Friends[other.Id] = new long[] { 3, now };
				other.Friends[p.Id] = new long[] { 3, now };
			}
			else {
				p.Friends.Remove(other.Id);
				other.Friends.Remove(p.Id);
			}
			r.Add(FriendList(q, p, 0, 1000));
		}

		[Api("friend_deletes")]
		static void Deletes(Request q, Reply r)
		{
			Player p = q.Me;
			foreach (string s in q.Str("playerid_csv").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				int id;
				if (!int.TryParse(s, out id) || !p.Friends.Remove(id)) {
					throw new ApiError(ResultCode.FRIEND_NOT, "no friend " + s);
				}
				Player other = q.State.Find(id);
				if (other != null) {
					other.Friends.Remove(p.Id);
				}
			}
			r.Add(FriendList(q, p, 0, 1000));
		}

		/// <summary>
		/// The player names who invited them (once): both get the invitation bonus presents
		/// (Tm_invitation_bonus_list: the invited the first row's item, the inviter the row of their count).
		/// </summary>
		[Api("invite_bonus_gain")]
		static void InviteBonus(Request q, Reply r)
		{
			Player p = q.Me;
			Player inviter = q.State.Find(q.Int("target_player_id"));
			if (inviter == null || inviter == p || p.InvitePlayerId != 0) {
				throw new ApiError(ResultCode.INVITATION, "no invitation");
			}
			long now = q.State.Now;
			p.InvitePlayerId = inviter.Id;
			inviter.InvitedCount++;
			inviter.Count("InvitationTotalCount", 1);
			Rec first = Master.Rows("Tm_invitation_bonus_list")[0];
			Presents.NewPresent(p, 3, first.Int("present_item_template_id"), first.Int("present_item_count"), now);
			Rec row = Master.Find("Tm_invitation_bonus_list", "count", inviter.InvitedCount);
			if (row != null) {
				Presents.NewPresent(inviter, 2, Ids.Money, row.Int("money"), now);
				Presents.NewPresent(inviter, 2, row.Int("item_template_id"), row.Int("item_count"), now);
			}
			r.Add(PlayerCommands.System(p));
		}

		/// <summary>
		/// The present of an other bonus (Tm_other_bonus_list, by its BONUS_* type), if the table has one.
		/// </summary>
		static void Bonus(Player p, int presentType, int bonusType, long now)
		{
			Rec row = Master.Find("Tm_other_bonus_list", "type", bonusType);
			if (row != null) {
				Presents.NewPresent(p, presentType, row.Int("gain_item_template_id"), row.Int("gain_item_count"), now);
			}
		}

		/// <summary>
		/// A post of the day brings its bonus once per day and kind.
		/// </summary>
		static void Posted(Request q, Reply r, int presentType, int bonusType, ref long last)
		{
			Player p = q.Me;
			long now = q.State.Now;
			// the day turns at 04:00 JST (RocSystemInfo.IsCompDateTime)
			if ((last + 32400 - 14400) / 86400 != (now + 32400 - 14400) / 86400) {
				Bonus(p, presentType, bonusType, now);
			}
			last = now;
			r.Add(PlayerCommands.System(p));
		}

		/// <summary>
		/// A post to Twitter (sns_type 0) or Facebook (1).
		/// </summary>
		[Api("sns_post_message")]
		static void PostMessage(Request q, Reply r)
		{
			Player p = q.Me;
			int type = q.Int("sns_type", 0, 1);
			if (q.Str("message").Length == 0) {
				throw new ApiError(ResultCode.ERR_VALIDATION + 0x10, "empty message");
			}
			if (type == 0) {
				Posted(q, r, 11, 1, ref p.LastTwitterTime);
			}
			else {
				Posted(q, r, 12, 2, ref p.LastFacebookTime);
			}
		}

		[Api("sns_gain_entry_present")]
		static void GainEntryPresent(Request q, Reply r)
		{
			Player p = q.Me;
			int type = q.Int("sns_type", 0, 1);
			string key = "sns-entry-" + type;
			if (p.UsedPresentCodes.Add(key)) {
				Bonus(p, type == 0 ? 16 : 17, type == 0 ? 5 : 6, q.State.Now);
			}
			r.Add(PlayerCommands.System(p));
		}

		[Api("sns_write_line")]
		static void WriteLine(Request q, Reply r)
		{
			Player p = q.Me;
			Posted(q, r, 13, 4, ref p.LastLineTime);
		}

		[Api("sns_send_mail")]
		static void SendMail(Request q, Reply r)
		{
			Player p = q.Me;
			long last = 0;
			if (p.UsedPresentCodes.Add("mail")) {
				Posted(q, r, 18, 7, ref last);
			}
			else {
				r.Add(PlayerCommands.System(p));
			}
		}

		/// <summary>
		/// The review was written: its present, once.
		/// </summary>
		[Api("sns_write_review")]
		static void WriteReview(Request q, Reply r)
		{
			Player p = q.Me;
			if (p.Review == 0) {
				p.Review = 1;
				Bonus(p, 10, 3, q.State.Now);
			}
			r.Add(PlayerCommands.System(p));
		}
	}
}
