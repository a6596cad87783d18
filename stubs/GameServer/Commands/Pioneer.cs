// Game-server stand-in: exploration (pioneer_*). A team goes out on a route (PIONEER_START) and is
// out for a while; its run is cut into chapters (the start, a happening on the way, the landmark
// at the route's end, the way home), each due at its time as a queue entry. PIONEER_UPDATE_QUEUE
// turns the due entries into logs and gathers what they found; PIONEER_WAIT (at the run's end) or
// PIONEER_END_FAILED (a withdrawal) brings the team home and hands over the finds, the units' exp,
// opened bases and a unit met on the way to scout; PIONEER_END makes the team ready again.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Pioneer
	{
		public const int CHAPTER_START = 0x02700000, CHAPTER_END = 0x03700000;
		// log kinds (RocPioneerLogInfo.EventId; ServerDefine PIONEER_LOG_ANIMATION_TYPE_*)
		const int LOG_WALK = 0, LOG_WAIT = 3, LOG_ENEMY_START = 7, LOG_ENEMY_BATTLE = 8, LOG_ENEMY_WIN = 9, LOG_ITEM_FOUND = 10, LOG_UNIT_FOUND = 12;

		/// <summary>
		/// Opens a map to the player: its landmarks, bases from the start open.
		/// </summary>
		public static MapState OpenMap(Player p, int mapId)
		{
			MapState m;
			if (p.Maps.TryGetValue(mapId, out m)) {
				return m;
			}
			m = new MapState { MapTemplateId = mapId };
			int index = 0;
			foreach (int[] l in Master.LandmarkSet) {
				if (l[0] != mapId) {
					continue;
				}
				Rec enemy = l[3] == 0 ? null : Master.Find("Tm_pioneer_enemy_info", "enemy_id", l[3]);
				m.Landmarks[l[1]] = new LandmarkState { LandmarkId = l[1], Index = index++, BaseOpen = l[6] == 1 ? 1 : 0, CloudOpen = 1,
					LifeMax = enemy == null ? 0 : enemy.Int("life"), LifeNow = enemy == null ? 0 : enemy.Int("life") };
			}
			p.Maps[mapId] = m;
			return m;
		}

		static MapState Map(Request q, Player p, string key)
		{
			int id = q.Int(key);
			MapState m;
			if (!p.Maps.TryGetValue(id, out m)) {
				throw new ApiError(ResultCode.PLAYER, "map " + id.ToString("x") + " not open");
			}
			return m;
		}

		static Team Team(Request q, Player p, string key)
		{
			return p.Teams[q.Int(key, 0, p.Teams.Length - 1)];
		}

		// --- the lists ---------------------------------------------------------------------

		[Api("pioneer_map_get_list")]
		static void MapGetList(Request q, Reply r)
		{
			r.Add(Out.MapList(q.Me));
		}

		[Api("pioneer_landmarks_get_list")]
		static void LandmarksGetList(Request q, Reply r)
		{
			MapState m = Map(q, q.Me, "map_template_id");
			r.Add("RocPioneerLandmarksList", new { PioneerLandmarksList = Out.Landmarks(m) });
			r.Add("RocPioneerLinkLandmarkList", new { LinkLandmarkList = new List<Rec>() });
		}

		[Api("pioneer_map_total_get_list")]
		static void MapTotalGetList(Request q, Reply r)
		{
			MapState m = Map(q, q.Me, "map_template_id");
			r.Add("RocPioneerMapTotalList", new { PioneerMapTotalList = Out.MapTotals(m) });
		}

		/// <summary>
		/// Every team with its run: out (state 2) with its route and chapters, back (3) with its
		/// logs, finds, scouts and rating; and the map it is on.
		/// </summary>
		[Api("pioneer_get_list")]
		static void GetList(Request q, Reply r)
		{
			Player p = q.Me;
			var list = new List<Rec>();
			foreach (Team t in p.Teams) {
				MapState m;
				p.Maps.TryGetValue(t.MapTemplateId, out m);
				bool back = t.State == Rules.TEAM_WAIT;
				var none = new List<Rec>();
				list.Add(Rec.Of("RocPioneerInfo", new { TeamInfo = new List<Rec> { Out.Team(p, t) }, PioneerMapInfo = m == null ? none : new List<Rec> { Out.Map(m) },
					PioneerRouteList = Routes(t), PioneerChapterList = Chapters(t), PioneerLogList = back ? Logs(t) : none, PioneerGachaList = back ? Scouts(p, t) : none,
					PioneerActivateSkillList = none, PioneerEvaluationInfo = back && t.Reward != null ? new List<Rec> { Evaluation(p, t, null) } : none,
					PioneerRewardItemInfo = back && t.Reward != null ? new List<Rec> { RewardInfo(p, t) } : none, PioneerAddEventPointList = none,
					PioneerLandmarksList = m == null ? none : Out.Landmarks(m), PioneerMapTotalList = m == null ? none : Out.MapTotals(m), PioneerLinkLandmarkList = none }));
			}
			r.Add("RocPioneerList", new { PioneerList = list });
		}

		static List<Rec> Routes(Team t)
		{
			var ret = new List<Rec>();
			for (int i = 0; i < t.Route.Count; i++) {
				ret.Add(Rec.Of("RocPioneerRouteInfo", new { TeamNumber = t.Number, Step = i, VectorX = t.Route[i][0], VectorY = t.Route[i][1] }));
			}
			return ret;
		}

		static List<Rec> Chapters(Team t)
		{
			return t.Chapters.ConvertAll(c => Rec.Of("RocPioneerChapterInfo", new { TeamNumber = t.Number, ChapterIndex = c.Index, ChapterId = c.ChapterId,
				StartDate = c.StartDate, EndDate = c.EndDate, RouteRatio = c.RouteRatio }));
		}

		static List<Rec> Logs(Team t)
		{
			return t.Logs.ConvertAll(l => Rec.Of("RocPioneerLogInfo", new { LogIndex = l.Index, TeamNumber = t.Number, IsSelect = l.IsSelect, ExecuteDate = l.ExecuteDate,
				EventId = l.EventId, EventLogId = l.EventLogId, SpeechUnitIndex = l.SpeechUnitIndex, EnemyId = l.EnemyId, LandmarkId = l.LandmarkId, TeamLife = l.TeamLife,
				GainItemTemplateId0 = l.GainItems[0], GainItemTemplateId1 = l.GainItems[1], GainItemTemplateId2 = l.GainItems[2], GainItemTemplateId3 = l.GainItems[3],
				GainItemTemplateId4 = l.GainItems[4], EnemyLife = l.EnemyLife, SelectType = l.SelectType, ChapterIndex = l.ChapterIndex }));
		}

		static void AddQueues(Reply r, Team t)
		{
			var normal = new List<Rec>();
			var landmarks = new List<Rec>();
			foreach (Queue x in t.Queues) {
				if (x.Kind == 1) {
					landmarks.Add(Rec.Of("RocPioneerLandmarksQueueInfo", new { QueueIndex = x.Index, MapTemplateId = t.MapTemplateId, LandmarkId = x.LandmarkId,
						LandmarkIndex = x.LandmarkIndex, TeamNumber = t.Number, StartDate = x.StartDate }));
				}
				else {
					normal.Add(Rec.Of("RocPioneerNormalQueueInfo", new { QueueIndex = x.Index, MapTemplateId = t.MapTemplateId, TeamNumber = t.Number, StartDate = x.StartDate }));
				}
			}
			r.Add("RocPioneerLandmarksQueueList", new { LandmarksQueueList = landmarks });
			r.Add("RocPioneerNormalQueueList", new { NormalQueueList = normal });
			r.Add("RocPioneerCloudQueueList", new { CloudQueueList = new List<Rec>() });
			r.Add("RocPioneerLocalNotificationQueueList", new { LocalNotificationQueueList = Notifications(t) });
		}

		/// <summary>
		/// The local notification of a run out: one when the team is home (id 0x00010001: kind 1, "NOTIFICATION_00010001_<person>").
		/// </summary>
		static List<Rec> Notifications(Team t)
		{
			var list = new List<Rec>();
			if (t.State == Rules.TEAM_PLAY) {
				list.Add(Rec.Of("RocPioneerLocalNotificationQueueInfo", new { QueueIndex = 1, MapTemplateId = t.MapTemplateId, TeamNumber = t.Number, StartDate = t.EndDate,
					LocalNotificationId = 0x00010001, ChapterIndex = t.Chapters.Count - 1 }));
			}
			return list;
		}

		[Api("pioneer_get_landmarks_queue_list")]
		static void LandmarksQueue(Request q, Reply r)
		{
			Team t = Team(q, q.Me, "team_number");
			var list = new List<Rec>();
			foreach (Queue x in t.Queues.FindAll(x => x.Kind == 1)) {
				list.Add(Rec.Of("RocPioneerLandmarksQueueInfo", new { QueueIndex = x.Index, MapTemplateId = t.MapTemplateId, LandmarkId = x.LandmarkId,
					LandmarkIndex = x.LandmarkIndex, TeamNumber = t.Number, StartDate = x.StartDate }));
			}
			r.Add("RocPioneerLandmarksQueueList", new { LandmarksQueueList = list });
		}

		[Api("pioneer_get_normal_queue_list")]
		static void NormalQueue(Request q, Reply r)
		{
			Team t = Team(q, q.Me, "team_number");
			var list = new List<Rec>();
			foreach (Queue x in t.Queues.FindAll(x => x.Kind == 0)) {
				list.Add(Rec.Of("RocPioneerNormalQueueInfo", new { QueueIndex = x.Index, MapTemplateId = t.MapTemplateId, TeamNumber = t.Number, StartDate = x.StartDate }));
			}
			r.Add("RocPioneerNormalQueueList", new { NormalQueueList = list });
		}

		[Api("pioneer_get_cloud_queue_list")]
		static void CloudQueue(Request q, Reply r)
		{
			Team(q, q.Me, "team_number");
			r.Add("RocPioneerCloudQueueList", new { CloudQueueList = new List<Rec>() });
		}

		[Api("pioneer_get_local_notification_queue_list")]
		static void NotificationQueue(Request q, Reply r)
		{
			Team t = Team(q, q.Me, "team_number");
			r.Add("RocPioneerLocalNotificationQueueList", new { LocalNotificationQueueList = Notifications(t) });
		}

		[Api("pioneer_get_chapter_list")]
		static void ChapterList(Request q, Reply r)
		{
			Team t = Team(q, q.Me, "team_number");
			r.Add("RocPioneerChapterList", new { ChapterList = Chapters(t) });
		}

		[Api("pioneer_log_get_list")]
		static void LogGetList(Request q, Reply r)
		{
			Team t = Team(q, q.Me, "team_no");
			r.Add("RocPioneerLogList", new { LogList = Logs(t) });
			r.Add("RocPioneerLogParameterList", new { PioneerLogParameterList = new List<Rec>() });
			r.Add("RocPioneerChapterList", new { ChapterList = Chapters(t) });
		}

		/// <summary>
		/// The fights of the run: one entry per landmark enemy met, the blows of each.
		/// </summary>
		[Api("pioneer_battle_log_get_list")]
		static void BattleLogGetList(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_number");
			var logs = new List<Rec>();
			var battles = new List<Rec>();
			foreach (Log l in t.Logs) {
				if (l.EventId != LOG_ENEMY_WIN) {
					continue;
				}
				battles.Add(Rec.Of("RocPioneerBattleInfo", new { TeamNumber = t.Number, ChapterIndex = l.ChapterIndex, EnemyId = l.EnemyId, Type = 0 }));
				Rec team = Out.Team(p, t);
				logs.Add(Rec.Of("RocPioneerBattleLogInfo", new { TeamNumber = t.Number, ChapterIndex = l.ChapterIndex, TurnCount = 1, TeamAttack = team.Int("TeamAttack"),
					EnemyAttack = 10, CureValue = 0, LogType = 0, IsFirstAttack = 1 }));
			}
			r.Add("RocPioneerBattleLogList", new { BattleLogList = logs });
			r.Add("RocPioneerBattleInfoList", new { BattleInfoList = battles });
		}

		[Api("pioneer_get_activate_skill_list")]
		static void ActivateSkillList(Request q, Reply r)
		{
			Team(q, q.Me, "team_number");
			r.Add("RocPioneerActivateSkillList", new { ActivateSkillList = new List<Rec>() });
		}

		[Api("pioneer_get_evaluation_info")]
		static void EvaluationInfo(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_number");
			if (t.Reward != null) {
				r.Add(Evaluation(p, t, null));
			}
		}

		[Api("pioneer_get_reward_result_list")]
		static void RewardResultList(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_number");
			if (t.Reward != null) {
				r.Add(RewardInfo(p, t));
			}
		}

		/// <summary>
		/// The routes the player sent on the map, newest first (offset and num pick a window).
		/// </summary>
		[Api("pioneer_get_route_list_tmp")]
		static void RouteListTmp(Request q, Reply r)
		{
			Player p = q.Me;
			MapState m = Map(q, p, "map_template_id");
			int offset = q.Int("offset", 0, int.MaxValue);
			int num = q.Int("num", 0, 100);
			var list = new List<Rec>();
			for (int i = m.Routes.Count - 1 - offset; i >= 0 && num > 0; i--, num--) {
				for (int s = 0; s < m.Routes[i].Count; s++) {
					list.Add(Rec.Of("RocPioneerRouteInfo", new { TeamNumber = 0, Step = s, VectorX = m.Routes[i][s][0], VectorY = m.Routes[i][s][1] }));
				}
			}
			r.Add("RocPioneerRouteList", new { PioneerRouteList = list });
		}

		// --- a run ---------------------------------------------------------------------------

		/// <summary>
		/// Sends a ready team out on the route (comma separated x and y lists, from the map's start).
		/// The run takes 10 s and 2 s a leg (at most 40 s), and costs the route's legs in food.
		/// </summary>
		[Api("pioneer_start")]
		static void Start(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			MapState m = Map(q, p, "map_template_id");
			string[] xs = q.Str("vector_x").Split(',', StringSplitOptions.RemoveEmptyEntries);
			string[] ys = q.Str("vector_y").Split(',', StringSplitOptions.RemoveEmptyEntries);
			if (xs.Length < 2 || xs.Length != ys.Length) {
				throw new ApiError(ResultCode.ERR_VALIDATION + 0x0E, "bad route");
			}
			if (t.State != Rules.TEAM_STAND || t.Members[0] < 0) {
				throw new ApiError(ResultCode.TEAM, "team " + t.Number + " can't go out");
			}
			var route = new List<int[]>();
			for (int i = 0; i < xs.Length; i++) {
				int x, y;
				if (!int.TryParse(xs[i], out x) || !int.TryParse(ys[i], out y)) {
					throw new ApiError(ResultCode.ERR_VALIDATION + 0x0E, "bad route point");
				}
				route.Add(new[] { x, y });
			}
			int food = route.Count - 1;
			if (p.Food < food) {
				throw new ApiError(ResultCode.PLAYER, "needs " + food + " food");
			}
			long now = q.State.Now;
			p.Food -= food;
			t.State = Rules.TEAM_PLAY;
			t.MapTemplateId = m.MapTemplateId;
			t.Route.Clear();
			t.Route.AddRange(route);
			m.Routes.Add(route);
			t.StartDate = now;
			t.EndDate = now + Math.Min(40, 10 + 2 * (route.Count - 1));
			t.LifeNow = Out.Team(p, t).Int("TeamLifeMax");
			t.Logs.Clear();
			t.Chapters.Clear();
			t.Queues.Clear();
			t.Scouts.Clear();
			t.Reward = new Reward();
			t.TargetLandmarkId = Nearest(m.MapTemplateId, route[route.Count - 1]);
			Plan(t, q.State.Dice);
			foreach (Queue x in t.Queues) {
				LandmarkState l;
				if (x.LandmarkId != 0 && m.Landmarks.TryGetValue(x.LandmarkId, out l)) {
					x.LandmarkIndex = l.Index;
				}
			}
			// setting out happens at once: the log starts with it
			Run(p, t, t.Queues[0], now);
			r.Add(Out.Team(p, t));
			r.Add(Out.Food(p, -food));
			r.Add("RocPioneerRouteList", new { PioneerRouteList = Routes(t) });
			r.Add("RocPioneerChapterList", new { ChapterList = Chapters(t) });
			r.Add("RocPioneerLogList", new { LogList = Logs(t) });
			AddQueues(r, t);
		}

		/// <summary>
		/// The landmark of the map nearest the point, if the point is on it (within 60 px).
		/// </summary>
		static int Nearest(int mapId, int[] point)
		{
			int best = 0;
			long bestD = 60 * 60;
			foreach (int[] l in Master.LandmarkSet) {
				if (l[0] != mapId) {
					continue;
				}
				long dx = l[4] - point[0], dy = l[5] - point[1];
				if (dx * dx + dy * dy <= bestD) {
					bestD = dx * dx + dy * dy;
					best = l[1];
				}
			}
			return best;
		}

		/// <summary>
		/// The run's chapters: start (0-10%), a happening of the map (10-50%), the landmark reached
		/// (50-90%, or more walking), the way home; each due as a queue entry at its start.
		/// </summary>
		static void Plan(Team t, Random dice)
		{
			long s = t.StartDate, d = t.EndDate - t.StartDate;
			Func<double, long> at = f => s + (long)(d * f);
			var mapChapters = Master.Rows("Tm_pioneer_map_chapter").FindAll(x => x.Int("map_template_id") == t.MapTemplateId);
			int roll = dice.Next(100), sum = 0, happening = 0;
			foreach (Rec c in mapChapters) {
				sum += c.Int("chapter_rate");
				if (happening == 0 && roll < sum) {
					happening = c.Int("chapter_id");
				}
			}
			int[] landmark = t.TargetLandmarkId == 0 ? null : Master.Landmark(t.TargetLandmarkId);
			int[][] plan = {
				new[] { CHAPTER_START, 0, 0 },
				new[] { happening == 0 ? 0x700001 : happening, 0, 50 },
				new[] { landmark == null ? 0x700001 : landmark[7], t.TargetLandmarkId, 100 },
				new[] { CHAPTER_END, 0, 0 },
			};
			double[] starts = { 0, 0.1, 0.5, 0.9, 1 };
			for (int i = 0; i < plan.Length; i++) {
				var c = new Chapter { Index = i, ChapterId = plan[i][0], LandmarkId = plan[i][1], RouteRatio = plan[i][2], StartDate = at(starts[i]), EndDate = at(starts[i + 1]) };
				t.Chapters.Add(c);
				t.Queues.Add(new Queue { Index = i + 1, Kind = c.LandmarkId != 0 ? 1 : 0, ChapterIndex = i, LandmarkId = c.LandmarkId, StartDate = c.StartDate });
			}
		}

		/// <summary>
		/// Moves the run along: the due queue entries become logs. IsUpdateContinue tells the client
		/// whether more entries are due.
		/// </summary>
		[Api("pioneer_update_queue")]
		static void UpdateQueue(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			if (t.State != Rules.TEAM_PLAY) {
				throw new ApiError(ResultCode.PIONEER_NOT_FOUND_TEAM, "team " + t.Number + " is not out");
			}
			long now = q.State.Now;
			Queue due = t.Queues.Find(x => x.StartDate <= now);
			if (due != null) {
				Run(p, t, due, now);
			}
			r.Add("RocPioneerUpdateInfo", new { TeamNumber = t.Number, IsUpdateContinue = t.Queues.Exists(x => x.StartDate <= now) ? 1 : 0 });
			r.Add("RocPioneerLogList", new { LogList = Logs(t) });
			AddQueues(r, t);
			r.Add(Out.Team(p, t));
		}

		static Log NewLog(Team t, Chapter c, int eventId, int logId, long when)
		{
			var l = new Log { Index = t.Logs.Count + 1, ChapterIndex = c.Index, EventId = eventId, EventLogId = logId, ExecuteDate = when, TeamLife = t.LifeNow,
				SpeechUnitIndex = t.Members[t.Logs.Count % 5] >= 0 ? t.Members[t.Logs.Count % 5] : t.Members[0], LandmarkId = c.LandmarkId };
			t.Logs.Add(l);
			return l;
		}

		/// <summary>
		/// One chapter happens: its logs, finds, fight and the question it may ask.
		/// </summary>
		static void Run(Player p, Team t, Queue x, long now)
		{
			t.Queues.Remove(x);
			Chapter c = t.Chapters[x.ChapterIndex];
			long when = c.StartDate;
			if (c.ChapterId == CHAPTER_START || c.ChapterId == CHAPTER_END) {
				NewLog(t, c, c.ChapterId == CHAPTER_START ? LOG_WALK : LOG_WAIT, c.ChapterId, when);
				return;
			}
			MapState m = p.Maps[t.MapTemplateId];
			LandmarkState lm = null;
			if (c.LandmarkId != 0) {
				m.Landmarks.TryGetValue(c.LandmarkId, out lm);
			}
			int[] landmark = lm == null ? null : Master.Landmark(lm.LandmarkId);
			if (landmark != null && landmark[3] != 0 && lm.LifeNow > 0) {
				// a fight: the team's attack against the enemy's life
				int attack = Out.Team(p, t).Int("TeamAttack");
				Log start = NewLog(t, c, LOG_ENEMY_START, c.ChapterId, when);
				start.EnemyId = landmark[3];
				start.EnemyLife = lm.LifeNow;
				lm.LifeNow = Math.Max(0, lm.LifeNow - attack * 2);
				t.LifeNow = Math.Max(1, t.LifeNow - 10);
				Log blow = NewLog(t, c, LOG_ENEMY_BATTLE, c.ChapterId, when + 1);
				blow.EnemyId = landmark[3];
				blow.EnemyLife = lm.LifeNow;
				if (lm.LifeNow == 0) {
					Log win = NewLog(t, c, LOG_ENEMY_WIN, c.ChapterId, when + 2);
					win.EnemyId = landmark[3];
					lm.BattleWin = 1;
					lm.DeathTime = now;
					Total(p, m, 0, landmark[3], now);
					Total(p, m, lm.LandmarkId, landmark[3], now);
				}
				when += 3;
			}
			Rec chapter = Master.Find("Tm_pioneer_chapter", "chapter_id", c.ChapterId);
			Log log = NewLog(t, c, LOG_ITEM_FOUND, c.ChapterId, when);
			if (chapter != null && chapter.Int("pioneer_select_id") != 0) {
				log.IsSelect = 1;
				log.EventId = LOG_WAIT;
			}
			else if (chapter != null) {
				Find(p, t, m, lm, log, chapter.Int("pioneer_reward_id"), now);
			}
			if (lm != null) {
				lm.PioneerCount++;
				lm.LastAppearTime = now;
				if (landmark[6] == 2 && lm.BaseOpen == 0) {
					lm.BaseOpen = 1;
					t.Reward.OpenedLandmarks.Add(lm.LandmarkId);
				}
				// strays roam the hunting grounds of the open world (not the tutorial's world 0)
				Rec world = Master.Find("Tm_pioneer_world_info", "map_template_id", t.MapTemplateId);
				if (landmark[2] == 0 && t.Scouts.Count == 0 && world != null && world.Int("world_no") > 0) {
					Meet(p, t, c, when + 1);
				}
			}
		}

		/// <summary>
		/// What a reward row finds: into the log and the run's gains, counted on the map.
		/// </summary>
		static void Find(Player p, Team t, MapState m, LandmarkState lm, Log log, int rewardId, long now)
		{
			Rec reward = Master.Find("Tm_pioneer_reward", "pioneer_reward_id", rewardId);
			if (reward == null) {
				return;
			}
			int slot = 0;
			for (int k = 0; k < 5; k++) {
				int item = reward.Int("gain_item_template_id_" + k), count = reward.Int("gain_item_count_" + k);
				if (item == 0 || Rules.Random(100) >= reward.Int("gain_item_rate_" + k)) {
					continue;
				}
				log.GainItems[slot++] = item;
				if (item == Ids.Money) {
					t.Reward.Money += count;
				}
				else {
					t.Reward.Items.Add(new[] { item, count });
				}
				Total(p, m, 0, item, now, count);
				if (lm != null) {
					Total(p, m, lm.LandmarkId, item, now, count);
				}
			}
			t.Reward.ExpEach += reward.Int("gain_exp_count");
		}

		/// <summary>
		/// A stray unit the team met, to scout after the run (45.5% base chance, Scout.Probability).
		/// </summary>
		static void Meet(Player p, Team t, Chapter c, long when)
		{
			int[] pool = Master.GachaPool(Ids.Gacha);
			int status = pool[Rules.Random(3)];
			int[] row = Master.UnitRow(status);
			t.Scouts.Add(new Scout { Index = t.Scouts.Count + 1, StatusId = status, LooksId = row[1], Rarity = row[2], StatusType = row[3], Level = 1, State = 1,
				Person = Rules.Random(5), Skills = new[] { row[4], 0, 0 } });
			NewLog(t, c, LOG_UNIT_FOUND, 0x0070000C, when);
		}

		static void Total(Player p, MapState m, int landmarkId, int getId, long now, int count = 1)
		{
			long key = ((long)landmarkId << 32) | (uint)getId;
			int[] c;
			if (!m.Totals.TryGetValue(key, out c)) {
				c = new int[5];
				c[3] = (int)now;
				m.Totals[key] = c;
			}
			c[0] += count;
			c[4] = (int)now;
		}

		/// <summary>
		/// Answers a question of the run (answer 2 yes, 1 no): yes follows the sign (the select row's
		/// first chapter), no goes around (its second); what that chapter finds joins the run.
		/// </summary>
		[Api("pioneer_select")]
		static void Select(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			int index = q.Int("log_index");
			int answer = q.Int("answer", 1, 2);
			Log l = t.Logs.Find(x => x.Index == index);
			if (l == null || l.IsSelect == 0 || l.SelectType != 0 || t.State != Rules.TEAM_PLAY) {
				throw new ApiError(ResultCode.PLAYER, "no open question " + index);
			}
			l.SelectType = answer;
			Chapter c = t.Chapters[l.ChapterIndex];
			Rec chapter = Master.Find("Tm_pioneer_chapter", "chapter_id", c.ChapterId);
			Rec select = Master.Find("Tm_pioneer_select", "pioneer_select_id", chapter.Int("pioneer_select_id"));
			int next = select.Int(answer == 2 ? "ans_a_chapter_id" : "ans_b_chapter_id");
			Rec nextChapter = Master.Find("Tm_pioneer_chapter", "chapter_id", next);
			Log found = NewLog(t, c, LOG_ITEM_FOUND, next, Math.Max(l.ExecuteDate + 1, q.State.Now));
			MapState m = p.Maps[t.MapTemplateId];
			Find(p, t, m, null, found, nextChapter == null ? 0 : nextChapter.Int("pioneer_reward_id"), q.State.Now);
			r.Add("RocPioneerLogList", new { LogList = Logs(t) });
		}

		/// <summary>
		/// The run is over: the rest of it happens, the team waits at home with its finds
		/// (state 3); they are the player's now.
		/// </summary>
		[Api("pioneer_wait")]
		static void Wait(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			long now = q.State.Now;
			if (t.State != Rules.TEAM_PLAY) {
				throw new ApiError(ResultCode.PIONEER_NOT_FOUND_TEAM, "team " + t.Number + " is not out");
			}
			// (the client's clock may trail by a second or two)
			if (now + 2 < t.EndDate) {
				throw new ApiError(ResultCode.TEAM, "team " + t.Number + " is still out");
			}
			while (t.Queues.Count > 0) {
				Run(p, t, t.Queues[0], now);
			}
			Home(p, t, now, r);
		}

		/// <summary>
		/// A withdrawal: the team turns home now with what it found so far, with no reward for its rating.
		/// </summary>
		[Api("pioneer_end_failed")]
		static void EndFailed(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			long now = q.State.Now;
			if (t.State != Rules.TEAM_PLAY) {
				throw new ApiError(ResultCode.PIONEER_NOT_FOUND_TEAM, "team " + t.Number + " is not out");
			}
			if (p.PioneerEndCount >= 5) {
				throw new ApiError(ResultCode.TEAM, "no withdrawals left today");
			}
			p.PioneerEndCount++;
			Queue due;
			while ((due = t.Queues.Find(x => x.StartDate <= now)) != null) {
				Run(p, t, due, now);
			}
			t.Queues.Clear();
			t.EndDate = now;
			t.Reward.Withdrawn = true;
			Home(p, t, now, r);
		}

		/// <summary>
		/// The team is home: the finds, coins and exp are handed over, the map counts the run, and
		/// the reply tells all of it.
		/// </summary>
		static void Home(Player p, Team t, long now, Reply r)
		{
			t.State = Rules.TEAM_WAIT;
			MapState m = p.Maps[t.MapTemplateId];
			m.PioneerCount++;
			m.PioneerRate = Math.Min(100, m.PioneerRate + 10);
			Reward rw = t.Reward;
			var g = new Gains();
			foreach (int[] it in rw.Items) {
				Rules.Give(p, it[0], it[1], g, now);
			}
			Rules.Give(p, Ids.Money, rw.Money, g, now);
			foreach (int index in t.Members) {
				Unit u = index < 0 ? null : p.Unit(index);
				if (u != null) {
					int before = u.Level;
					Rules.AddExp(u, rw.ExpEach);
					rw.Exp.Add(new[] { u.Index, rw.ExpEach, u.Level != before ? 1 : 0 });
				}
			}
			rw.RankAll = Math.Min(3, 1 + rw.Items.Count / 2);
			Rec evaluation = Evaluation(p, t, g);
			p.Count("PioneerTotalCount", 1);
			var points = new List<Rec>();
			Rec world = Master.Find("Tm_pioneer_world_info", "map_template_id", t.MapTemplateId);
			if (world != null && world.Int("event_id") != 0) {
				int add = 10 * t.Logs.Count;
				Rec point = Events.AddPoints(p, add, now);
				points.Add(Rec.Of("RocPioneerAddEventPointInfo", new { TeamNumber = t.Number, EventId = point.Int("EventId"), Type = 0, AddEventPoint = add }));
			}
			r.Add(Out.Team(p, t));
			r.Add(RewardInfo(p, t));
			r.Add(evaluation);
			r.Add("RocPioneerActivateSkillList", new { ActivateSkillList = new List<Rec>() });
			r.Add("RocPioneerAddEventPointList", new { PioneerAddEventPointList = points });
			r.Add("RocPioneerMapTotalList", new { PioneerMapTotalList = Out.MapTotals(m) });
			r.Add(Out.MapList(p));
			r.Add("RocPioneerLandmarksList", new { PioneerLandmarksList = Out.Landmarks(m) });
			r.Add("RocPioneerLogList", new { LogList = Logs(t) });
			r.Add("RocPioneerGachaList", new { PioneerGachaList = Scouts(p, t) });
			foreach (Item it in g.Items) {
				r.Add(Out.Item(it));
			}
			r.Add(Out.Money(p, g.Money));
		}

		static Rec RewardInfo(Player p, Team t)
		{
			Reward rw = t.Reward;
			var added = new List<Rec>();
			foreach (int[] it in rw.Items) {
				Item held = p.Item(it[0]);
				Rec info = Master.Find("Tm_item_info", "item_template_id", it[0]);
				added.Add(Rec.Of("RocAddItemInfo", new { ItemIndex = held == null ? 0 : held.Index, ItemTemplateId = it[0], ItemCount = held == null ? it[1] : held.Count,
					AddItemCount = it[1], SaleCount = 0, SaleMoney = 0, SkillAddCount = 0 }));
			}
			var exp = new List<Rec>();
			var units = new List<Rec>();
			foreach (int[] e in rw.Exp) {
				Unit u = p.Unit(e[0]);
				if (u == null) {
					continue;
				}
				exp.Add(Rec.Of("RocExpUnitInfo", new { UnitIndex = u.Index, UnitId = u.StatusId, State = 0, Level = u.Level, Exp = u.Exp, AddExp = e[1], IsLevelUp = e[2] }));
				units.Add(Out.Unit(p, u));
			}
			return Rec.Of("RocPioneerRewardItemInfo", new { RocAddItemInfo = added, RocMoneyInfo = new List<Rec> { Out.Money(p, rw.Money) }, UnitList = units, RocExpUnitInfo = exp,
				RocBaseOpenInfo = rw.OpenedLandmarks.ConvertAll(l => Rec.Of("RocBaseOpenInfo", new { TeamNumber = t.Number, LandmarkId = l })) });
		}

		/// <summary>
		/// The run's rating (1-3 by its finds) and the map's reward for it (none for a withdrawn run), handed over when g is given.
		/// </summary>
		static Rec Evaluation(Player p, Team t, Gains g)
		{
			int rank = t.Reward.RankAll;
			var rewards = new List<Rec>();
			Rec row = Master.Rows("Tm_pioneer_evaluation_reward").Find(x => x.Int("map_template_id") == t.MapTemplateId && x.Int("rank") == rank);
			if (row != null && !t.Reward.Withdrawn) {
				int item = row.Int("gain_item_template_id_total"), count = row.Int("gain_item_count_total");
				if (g != null) {
					Rules.Give(p, item, count, g, 0);
				}
				Item held = p.Item(item);
				rewards.Add(Rec.Of("RocPioneerEvaluationReward", new { ItemIndex = held == null ? 0 : held.Index, ItemTemplateId = item, ItemCount = held == null ? count : held.Count,
					AddItemCount = count, SaleCount = 0, SaleMoney = 0 }));
			}
			return Rec.Of("RocPioneerEvaluationInfo", new { TeamNumber = t.Number, RankAll = rank, RankBattle = rank, RankSearch = rank, RankSkill = 1, PioneerEvaluationReward = rewards });
		}

		static List<Rec> Scouts(Player p, Team t)
		{
			return t.Scouts.ConvertAll(s => Scout(p, t, s));
		}

		static Rec Scout(Player p, Team t, Scout s)
		{
			var u = new Unit { StatusId = s.StatusId, LooksId = s.LooksId, Rarity = s.Rarity, StatusType = s.StatusType, Level = s.Level };
			Rules.Recalculate(u);
			return Rec.Of("RocPioneerGachaInfo", new { PioneerGachaIndex = s.Index, State = s.State, TeamNumber = t.Number, IsWinner = s.IsWinner, UnitStatusId = s.StatusId,
				UnitLooksId = s.LooksId, UnitName = Localisation.NameOf("UNIT_LOOKS_NAME_" + s.LooksId.ToString("x8")), Rarity = s.Rarity, StatusType = s.StatusType,
				Level = s.Level, Exp = 0, Life = u.Life, Stamina = u.Stamina, Attribute = 0, Person = s.Person, Attack = u.Attack, Defense = u.Defense, Move = u.Move,
				Search = u.Search, Luck = u.Luck, Combination = 0, SkillId0 = s.Skills[0], SkillId1 = s.Skills[1], SkillId2 = s.Skills[2], GetProbability = s.Probability });
		}

		[Api("pioneer_gacha_list")]
		static void GachaList(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			r.Add("RocPioneerGachaList", new { PioneerGachaList = Scouts(p, t) });
		}

		/// <summary>
		/// Scouts a unit the team met: its chance and what the item adds (use type 13: its value in
		/// percent; 14: the chance times its value in percent). State 2 caught, 3 gone.
		/// </summary>
		[Api("pioneer_gacha_catch")]
		static void GachaCatch(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			int index = q.Int("pioneer_gacha_index");
			int item = q.Int("item_template_id");
			int count = q.Int("item_count", 0, 99);
			Scout s = t.Scouts.Find(x => x.Index == index);
			if (s == null || s.State != 1) {
				throw new ApiError(ResultCode.PLAYER, "no scout " + index);
			}
			var g = new Gains();
			int rate = s.Probability;
			if (item != 0 && count > 0) {
				Rec info = Master.Find("Tm_item_info", "item_template_id", item);
				if (info == null || !Rules.Take(p, item, count, g)) {
					throw new ApiError(ResultCode.ITEM, "no item " + item.ToString("x"));
				}
				rate = info.Int("item_use_type") == 14 ? rate * info.Int("item_value_0") / 100 : rate + 10 * info.Int("item_value_0");
			}
			long now = q.State.Now;
			s.State = Rules.Random(1000) < rate ? 2 : 3;
			if (s.State == 2) {
				Rules.Give(p, s.StatusId, 1, g, now);
			}
			r.Add("RocPioneerGachaCatch", new { PioneerGachaInfo = new List<Rec> { Scout(p, t, s) }, UnitList = g.UnitRecs(p), PresentList = g.PresentRecs(),
				PresentUnitList = g.PresentUnitRecs(), ItemList = g.ItemRecs() });
		}

		/// <summary>
		/// The team, home with its finds handed over, is ready again.
		/// </summary>
		[Api("pioneer_end")]
		static void End(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			if (t.State != Rules.TEAM_WAIT) {
				throw new ApiError(ResultCode.PIONEER_NOT_FOUND_TEAM, "team " + t.Number + " is not back");
			}
			t.State = Rules.TEAM_STAND;
			t.Queues.Clear();
			r.Add(Out.Team(p, t));
		}

		/// <summary>
		/// Sends a team that is home out again on the same route.
		/// </summary>
		[Api("pioneer_continue")]
		static void Continue(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = Team(q, p, "team_no");
			if (t.State == Rules.TEAM_WAIT) {
				t.State = Rules.TEAM_STAND;
			}
			Start(q, r);
		}
	}
}
