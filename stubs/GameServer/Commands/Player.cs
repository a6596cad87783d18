// Game-server stand-in: sign-in (dummy and platform), player creation, the player's own records
// (sync, async, system info, name), the tutorial counter, totals and the picture book.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class PlayerCommands
	{
		/// <summary>
		/// Debug sign-in by the device's id (the key chain's UUID; a device without one sends none and
		/// is the one unnamed debug player): the player of that id, made on the first sign-in.
		/// </summary>
		[Api("dummy_login_player")]
		static void DummyLogin(Request q, Reply r)
		{
			SignIn(q, r, "dummy:" + q.Str("dummy_id"));
		}

		/// <summary>
		/// Platform sign-in, step 1: a temporary credential for the platform to authorise.
		/// </summary>
		[Api("bridafen_tmp_login_player")]
		static void TmpLogin(Request q, Reply r)
		{
			string openId = NotEmpty(q, "open_id");
			r.Add("RocTemporaryCredential", new { TemporaryCredential = "tmp-" + openId + "-" + q.State.Now, OpenId = openId });
		}

		[Api("bridafen_temporary_credential_update")]
		static void TmpCredentialUpdate(Request q, Reply r)
		{
			string openId = NotEmpty(q, "open_id");
			r.Add("RocTemporaryCredential", new { TemporaryCredential = "tmp-" + openId + "-" + q.State.Now, OpenId = openId });
		}

		/// <summary>
		/// Platform sign-in, step 3: the verifier the platform left ("token.open_id") must name the
		/// same user.
		/// </summary>
		[Api("bridafen_login_player")]
		static void BridafenLogin(Request q, Reply r)
		{
			string openId = NotEmpty(q, "open_id");
			string verifier = NotEmpty(q, "verifier_code");
			if (!verifier.EndsWith("." + openId)) {
				throw new ApiError(ResultCode.FAILURE, "verifier does not match " + openId);
			}
			SignIn(q, r, "open:" + openId);
		}

		static string NotEmpty(Request q, string key)
		{
			string v = q.Str(key);
			if (v.Length == 0) {
				throw new ApiError(ResultCode.ERR_VALIDATION + 0x0C, key + " is empty");
			}
			return v;
		}

		static void SignIn(Request q, Reply r, string signInId)
		{
			bool isNew;
			Player p = q.State.SignIn(signInId, out isNew);
			q.Player = p;
			long now = q.State.Now;
			// a new day (JST) counts a login and brings the daily bonuses
			long day = (now + 32400) / 86400;
			long lastDay = (p.LastLogin + 32400) / 86400;
			if (p.LastLogin == 0 || day != lastDay) {
				p.LoginCount = (p.LastLogin != 0 && day == lastDay + 1) ? p.LoginCount + 1 : 1;
				p.LoginTotal++;
				p.PioneerEndCount = 0;
				p.LoginBonusDue = p.IsCreated;
			}
			p.LastLogin = now;
			r.Add("RocLoginPlayer", new { PlayerId = p.Id, IsCreatePlayer = p.IsCreated ? 1 : 0, ServerTime = now, InviteFlag = 1, SnsFlag = 1, ReviewFlag = 1,
				CrossPromotionFlag = 0, PresentCodeFlag = 1 });
			if (p.LoginBonusDue && p.TutorialCount >= 36) {
				LoginBonus(p, r, now);
			}
		}

		/// <summary>
		/// The day's login bonuses go to the present box; the reply tells which (RocLoginBonusInfo:
		/// the beginner bonus for the first ten days, table 0 every day; the event bonus of each
		/// entered event).
		/// </summary>
		static void LoginBonus(Player p, Reply r, long now)
		{
			p.LoginBonusDue = false;
			p.LoginBonusIndex = (p.LoginBonusIndex + 1) % 10;
			Rec normal = Master.Rows("Tm_login_bonus_list").Find(x => x.Int("table_no") == 0 && x.Int("index") == p.LoginBonusIndex);
			Presents.Bonus(p, 8, normal, "gain_item_template_id", "gain_item_count", now);
			int beginner = p.LoginTotal <= 10 ? p.LoginTotal : -1;
			if (beginner > 0) {
				Rec b = Master.Find("Tm_beginner_bonus_list", "count", beginner);
				Presents.Bonus(p, 7, b, "gain_item_template_id", "gain_item_count", now);
			}
			r.Add("RocLoginBonusInfo", new { LoginBonusTableNo = 0, LoginBonusIndex = p.LoginBonusIndex, BeginnerBonusNo = beginner, ReturnBonusNo = -1,
				NextLoginBonusTableNo = 0, NextLoginBonusIndex = (p.LoginBonusIndex + 1) % 10, NextBeginnerBonusNo = beginner > 0 && beginner < 10 ? beginner + 1 : -1,
				NextReturnBonusNo = -1 });
			foreach (EventState e in p.Events.Values) {
				if (e.EntryFlag == 0 || !Events.IsOpen(e.EventId, now)) {
					continue;
				}
				e.LoginCount++;
				Rec b = Master.Rows("Tm_event_bonus_login_list").Find(x => x.Int("event_id") == e.EventId && x.Int("count") == e.LoginCount);
				Presents.Bonus(p, 23, b, "gain_item_template_id", "gain_item_count", now);
				r.Add("RocEventLoginBonusInfo", new { EventId = e.EventId, LoginBonusFlag = b == null ? 0 : 1, EntryItemFlag = 0, LoginCount = e.LoginCount });
			}
		}

		/// <summary>
		/// Creates the player signed in: the first units (indexes 0-3, the first two in team 0), coins,
		/// food, a few materials, the first recipe, the tutorial's maps and the hill with its slates,
		/// and the forest.
		/// </summary>
		[Api("player_create")]
		static void Create(Request q, Reply r)
		{
			Player p = q.Me;
			q.Int("type");
			if (p.IsCreated) {
				throw new ApiError(ResultCode.FAILURE, "player " + p.Id + " exists");
			}
			long now = q.State.Now;
			p.IsCreated = true;
			p.Money = 1000;
			p.Food = 100;
			foreach (int status in new[] { 0x100001, 0x100002, 0x100003, 0x100004 }) {
				Unit u = Rules.NewUnit(p, status, 1, now);
				p.Units.Add(u);
				Rules.Book(p, u.LooksId, now);
			}
			p.Teams[0].Members = new[] { p.Units[0].Index, p.Units[1].Index, -1, -1, -1 };
			p.Teams[1].Name = "";
			var g = new Gains();
			Rules.Give(p, Ids.ItemMeat, 5, g, now);
			Rules.Give(p, Ids.ItemBerry, 5, g, now);
			Rules.Give(p, Ids.ItemStone, 4, g, now);
			Rules.Give(p, Ids.ItemWood, 2, g, now);
			Rules.Give(p, Ids.RecipeFirst, 1, g, now);
			foreach (int map in new[] { Ids.MapTutorial, Ids.MapForest, Ids.MapHill }) {
				Pioneer.OpenMap(p, map);
			}
			Quests.Open(p, Ids.QuestMainHill, now);
			Quests.Open(p, Ids.QuestSubHill, now);
			ForestCommands.Start(p, now);
			p.LoginBonusDue = false;
			r.Add(Out.PlayerSync(p));
		}

		[Api("player_get_sync")]
		static void GetSync(Request q, Reply r)
		{
			r.Add(Out.PlayerSync(q.Me));
		}

		/// <summary>
		/// What the dock and my page badge: unopened presents, quests ready to report, withdrawals
		/// used today, the times the banners and the news last changed.
		/// </summary>
		[Api("player_get_async")]
		static void GetAsync(Request q, Reply r)
		{
			r.Add(Async(q.Me));
		}

		static Rec Async(Player p)
		{
			int quests = p.Quests.FindAll(x => x.Step > 0 && x.Step < 20).Count;
			int asks = 0;
			foreach (long[] f in p.Friends.Values) {
				if (f[0] == 2) {
					asks++;
				}
			}
			return Rec.Of("RocPlayerAsync", new { PresentCount = p.Presents.Count, FriendRecvCount = asks, BannerLastUpdateTime = (int)(Master.Epoch & 0x7FFFFFFF),
				StreamNewsLastUpdateTime = (int)(Master.Epoch & 0x7FFFFFFF), QuestCount = quests, PioneerEndCount = p.PioneerEndCount, QuestCancelCount = 0,
				LightRuinsNoticeTime = 0, ForestLocalNotifTime = 0 });
		}

		[Api("player_system_get_info")]
		static void SystemInfo(Request q, Reply r)
		{
			r.Add(System(q.Me));
		}

		public static Rec System(Player p)
		{
			return Rec.Of("RocSystemInfo", new { Review = p.Review, LastTwitterTime = p.LastTwitterTime, LastFacebookTime = p.LastFacebookTime, LastLineTime = p.LastLineTime,
				InvitePlayerId = p.InvitePlayerId, LoginCount = p.LoginCount, LoginTotal = p.LoginTotal, LoginCountCache = p.LoginCount });
		}

		/// <summary>
		/// Another player's sync record (its coins, food and caps).
		/// </summary>
		[Api("player_get_info_other")]
		static void GetInfoOther(Request q, Reply r)
		{
			q.SignedIn();
			Player other = q.State.Find(q.Int("target_player_id"));
			if (other == null) {
				throw new ApiError(ResultCode.FAILURE, "no such player");
			}
			r.TargetPlayerId = other.Id;
			r.Add(Out.PlayerSync(other));
		}

		/// <summary>
		/// The names of the players in the comma separated list (unknown ids are left out).
		/// </summary>
		[Api("bridafen_player_name_get")]
		static void NameGet(Request q, Reply r)
		{
			q.SignedIn();
			var names = new List<Rec>();
			foreach (string id in q.Str("player_id_list").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				int n;
				Player other = int.TryParse(id, out n) ? q.State.Find(n) : null;
				if (other != null) {
					names.Add(Rec.Of("RocPlayerNameInfo", new { PlayerId = other.Id, State = 0, PlayerName = other.Name }));
				}
			}
			r.Add("RocPlayerNameList", new { PlayerNameList = names });
		}

		/// <summary>
		/// Names the player; an empty name or one with a word of the NG list is refused
		/// (BRIDAFEN_ERROR_NG_WORD_ADD).
		/// </summary>
		[Api("bridafen_player_name_set")]
		static void NameSet(Request q, Reply r)
		{
			Player p = q.Me;
			string name = q.Str("player_name").Trim();
			if (name.Length == 0 || name.Length > 12) {
				throw new ApiError(ResultCode.ERR_VALIDATION + 0x0C, "bad name");
			}
			foreach (string ng in Localisation.NgWords) {
				if (name.IndexOf(ng, StringComparison.OrdinalIgnoreCase) >= 0) {
					throw new ApiError(ResultCode.NG_WORD, "NG word in name");
				}
			}
			p.Name = name;
			r.Add("RocPlayerNameList", new { PlayerNameList = new List<Rec> { Rec.Of("RocPlayerNameInfo", new { PlayerId = p.Id, State = 0, PlayerName = p.Name }) } });
		}

		/// <summary>
		/// One step of the tutorial; some steps hand over what the next part needs (a scout ticket at
		/// 11, the skill-mix units and book at 22).
		/// </summary>
		[Api("tutorial_step")]
		static void TutorialStep(Request q, Reply r)
		{
			Player p = q.Me;
			long now = q.State.Now;
			p.TutorialCount++;
			var g = new Gains();
			if (p.TutorialCount == 11) {
				Rules.Give(p, Ids.Ticket, 1, g, now);
			}
			if (p.TutorialCount == 22) {
				Rules.Give(p, Ids.UnitTutorial, 1, g, now);
				Rules.Give(p, Ids.UnitTutorialBase, 1, g, now);
				Rules.Give(p, Ids.ItemSkillBook, 1, g, now);
			}
			if (p.TutorialCount == 36) {
				Rules.Give(p, Ids.Money, 1000, g, now);
			}
			r.Add("RocTutorialStep", new { TutorialCount = p.TutorialCount, UnitList = g.UnitRecs(p), WeaponList = g.WeaponRecs(), ItemList = g.ItemRecs(),
				TicketList = g.TicketRecs(), MoneyInfo = g.MoneyRecs(p), MaxList = g.MaxRecs() });
		}

		/// <summary>
		/// The player's counters; each is kept under its RocTotalInfo "...Total..." name and sent as
		/// the total and the current count (no period resets here).
		/// </summary>
		[Api("total_get_info")]
		static void TotalInfo(Request q, Reply r)
		{
			Player p = q.Me;
			Rec rec = Rec.Of("RocTotalInfo", new { LoginCount = p.LoginCount, LoginTotal = p.LoginTotal, LoginCountCache = p.LoginCount });
			foreach (var kv in p.Totals) {
				rec.Set(kv.Key, kv.Value).Set(kv.Key.Replace("Total", ""), kv.Value);
			}
			r.Add(rec);
		}

		/// <summary>
		/// Per tribe: how many units of it the player got.
		/// </summary>
		[Api("total_unit_tribe_get_list")]
		static void TribeTotals(Request q, Reply r)
		{
			Player p = q.Me;
			var tribes = new SortedDictionary<int, int>();
			foreach (Unit u in p.Units) {
				int tribe = (u.LooksId >> 8) & 0xFF;
				int n;
				tribes.TryGetValue(tribe, out n);
				tribes[tribe] = n + 1;
			}
			var list = new List<Rec>();
			foreach (var kv in tribes) {
				list.Add(Rec.Of("RocUnitTribeTotalInfo", new { TribeNo = kv.Key, GetCount = kv.Value, GetCountCache = kv.Value }));
			}
			r.Add("RocUnitTribeTotalList", new { UnitTribeTotalList = list });
		}

		[Api("picture_book_get_list")]
		static void PictureBook(Request q, Reply r)
		{
			var list = new List<Rec>();
			foreach (BookEntry b in q.Me.PictureBook.Values) {
				list.Add(Rec.Of("RocPictureBookInfo", new { GetId = b.GetId, GetCount = b.GetCount, SaleCount = b.SaleCount, UseCount = b.UseCount, GetCountCache = b.GetCount,
					SaleCountCache = b.SaleCount, UseCountCache = b.UseCount, FirstGetTime = b.FirstGetTime, NewGetTime = b.NewGetTime }));
			}
			r.Add("RocPictureBookList", new { PictureBookList = list });
		}
	}
}
