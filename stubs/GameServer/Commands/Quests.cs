// Game-server stand-in: the map quests (slates, Tm_map_quest_list / Tm_event_quest_list). A slate's
// quests are cleared by what the map's totals count (Tm_quest_info clear_id and clear_value);
// QUEST_STEP moves it on: 0 -> 1 (seen), and 20 (cleared) once all its quests are, which hands over
// its reward and opens the slates (and maps) that follow.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Quests
	{
		static Rec Slate(int groupId)
		{
			string table = (groupId & 0xFF0000) == 0x890000 ? "Tm_event_quest_list" : "Tm_map_quest_list";
			return Master.Find(table, "quest_group_id", groupId);
		}

		public static Quest Open(Player p, int groupId, long now)
		{
			Quest q = p.Quests.Find(x => x.GroupId == groupId);
			if (q == null && Slate(groupId) != null) {
				q = new Quest { Index = p.NewIndex(), GroupId = groupId, LastTime = now };
				p.Quests.Add(q);
			}
			return q;
		}

		public static Rec List(Player p)
		{
			return Rec.Of("RocMapQuestList", new { MapQuestList = p.Quests.ConvertAll(Out.Quest) });
		}

		[Api("quest_get_list")]
		static void GetList(Request q, Reply r)
		{
			r.Add(List(q.Me));
		}

		/// <summary>
		/// Sets the clear flags from the map's totals; true when every quest of the slate is cleared.
		/// </summary>
		static bool Check(Player p, Quest quest, Rec slate)
		{
			MapState m;
			p.Maps.TryGetValue(slate.Int("map_template_id"), out m);
			bool all = true;
			for (int i = 0; i < 5; i++) {
				int id = slate.Int("quest_id_0" + i);
				if (id == 0) {
					continue;
				}
				Rec info = Master.Find("Tm_quest_info", "quest_id", id);
				int[] c = null;
				if (m != null && info != null) {
					m.Totals.TryGetValue(((long)slate.Int("landmark_id") << 32) | (uint)info.Int("clear_id"), out c);
				}
				if (info != null && c != null && c[0] >= info.Int("clear_value")) {
					quest.ClearFlags[i] = 1;
				}
				all &= quest.ClearFlags[i] != 0;
			}
			return all;
		}

		/// <summary>
		/// Moves a slate on (see the top); the team the client names (team_no, -1 none) is not needed here.
		/// </summary>
		[Api("quest_step")]
		static void Step(Request q, Reply r)
		{
			Player p = q.Me;
			q.Int("team_no");
			int groupId = q.Int("quest_group_id");
			Quest quest = p.Quests.Find(x => x.GroupId == groupId);
			Rec slate = Slate(groupId);
			if (quest == null || slate == null) {
				throw new ApiError(ResultCode.PLAYER, "no quest " + groupId.ToString("x"));
			}
			long now = q.State.Now;
			var g = new Gains();
			var changed = new List<Quest> { quest };
			var presents = new List<Rec>();
			if (quest.Step < 20) {
				if (Check(p, quest, slate)) {
					Clear(p, quest, slate, g, changed, presents, now);
				}
				else if (quest.Step == 0) {
					quest.Step = 1;
				}
				quest.LastTime = now;
			}
			var points = new List<Rec>();
			foreach (int[] e in g.EventPoints) {
				points.Add(Events.AddPoints(p, e[1], now));
			}
			r.Add("RocQuestStep", new { QuestGroupId = groupId, PioneerMapList = g.MapRecs(p), MapQuestList = changed.ConvertAll(Out.Quest), PresentList = presents,
				RecipeList = g.RecipeRecs(), EventPointList = points });
		}

		/// <summary>
		/// A cleared slate: its quests' and its own rewards go to the present box (maps and recipes
		/// are given at once), the slates after it open.
		/// </summary>
		static void Clear(Player p, Quest quest, Rec slate, Gains g, List<Quest> changed, List<Rec> presents, long now)
		{
			quest.Step = 20;
			for (int k = 0; k < 5; k++) {
				Reward(p, slate.Int("get_item_template_id_" + k), slate.Int("get_item_count_" + k), g, presents, now);
				int id = slate.Int("quest_id_0" + k);
				Rec info = id == 0 ? null : Master.Find("Tm_quest_info", "quest_id", id);
				if (info != null && k < 3) {
					for (int j = 0; j < 3; j++) {
						Reward(p, info.Int("get_item_template_id_" + j), info.Int("get_item_count_" + j), g, presents, now);
					}
				}
				int next = slate.Int("next_quest_group_id_" + k);
				if (next != 0) {
					Rec nextSlate = Slate(next);
					if (nextSlate != null && !p.Maps.ContainsKey(nextSlate.Int("map_template_id"))) {
						Rules.Give(p, nextSlate.Int("map_template_id"), 1, g, now);
					}
					Quest opened = Open(p, next, now);
					if (opened != null && !changed.Contains(opened)) {
						changed.Add(opened);
					}
				}
			}
		}

		static void Reward(Player p, int item, int count, Gains g, List<Rec> presents, long now)
		{
			if (item == 0 || count == 0) {
				return;
			}
			int kind = item & 0xFF0000;
			if (kind == 0x500000 || kind == 0x510000 || kind == 0xC00000 || kind == 0xE00000) {
				Rules.Give(p, item, count, g, now);
				return;
			}
			Present pr = Presents.NewPresent(p, 21, item, count, now);
			presents.Add(Out.Present(pr));
		}

		/// <summary>
		/// Clears a slate whose quests are all cleared (as QUEST_STEP does at that point).
		/// </summary>
		[Api("quest_clear")]
		static void ClearCommand(Request q, Reply r)
		{
			Player p = q.Me;
			int groupId = q.Int("quest_group_id");
			Quest quest = p.Quests.Find(x => x.GroupId == groupId);
			Rec slate = Slate(groupId);
			if (quest == null || slate == null || quest.Step >= 20 || !Check(p, quest, slate)) {
				throw new ApiError(ResultCode.PLAYER, "quest " + groupId.ToString("x") + " can't be cleared");
			}
			long now = q.State.Now;
			var g = new Gains();
			var changed = new List<Quest> { quest };
			var presents = new List<Rec>();
			Clear(p, quest, slate, g, changed, presents, now);
			r.Add("RocQuestClear", new { QuestGroupId = groupId, AllClearFlag = 1, MapQuestList = changed.ConvertAll(Out.Quest), PresentList = presents,
				RecipeList = g.RecipeRecs(), EventPointList = new List<Rec>() });
		}
	}
}
