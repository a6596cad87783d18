// Game-server stand-in: one player's state, as the replies to the client describe it.
using System;
using System.Collections.Generic;

namespace GameServer.State
{
	public sealed class Player
	{
		public readonly int Id;
		public readonly string SignInId;
		public bool IsCreated;			// PLAYER_CREATE done
		public string Name = "";
		public long LastLogin;
		public int LoginCount;			// days in a row
		public int LoginTotal;			// days signed in
		public int LoginBonusIndex = -1;	// Tm_login_bonus_list index of the last bonus, -1 none yet
		public bool LoginBonusDue;		// a new day's sign-in: the bonus is in the next replies
		public int Money;
		public int Food;				// the tank at FoodSince; it fills by 1 every Rules.FoodHealingTime seconds
		public long FoodSince;
		public int FoodMax = 100;
		public int TutorialCount;
		public int UnitMax = 50;
		public int ItemMax = 300;
		public int FoodItemMax = 99;
		public int WeaponMax = 100;
		public int FriendMax = 30;
		public int PioneerEndCount;		// withdrawals today
		public int InvitePlayerId;
		public int Review;
		public long LastTwitterTime, LastFacebookTime, LastLineTime;
		public readonly List<Unit> Units = new List<Unit>();
		public readonly Team[] Teams = { new Team(0), new Team(1), new Team(2) };
		public readonly List<Item> Items = new List<Item>();
		public readonly List<Weapon> Weapons = new List<Weapon>();
		public readonly List<Recipe> Recipes = new List<Recipe>();
		public readonly List<Ticket> Tickets = new List<Ticket>();
		public readonly SortedDictionary<int, MapState> Maps = new SortedDictionary<int, MapState>();
		public readonly List<Quest> Quests = new List<Quest>();
		public readonly List<Present> Presents = new List<Present>();
		public readonly List<Present> PresentLog = new List<Present>();
		public readonly SortedDictionary<int, long[]> Friends = new SortedDictionary<int, long[]>();	// player id -> state (1 asked, 2 was asked, 3 friends), since
		public int InvitedCount;			// players who named this one as their inviter
		public readonly SortedDictionary<int, EventState> Events = new SortedDictionary<int, EventState>();
		public readonly Forest Forest = new Forest();
		public readonly Dictionary<int, int> ShopBuyCounts = new Dictionary<int, int>();	// shop item id -> bought
		public readonly SortedDictionary<int, BookEntry> PictureBook = new SortedDictionary<int, BookEntry>();
		public readonly Dictionary<string, int> Totals = new Dictionary<string, int>();	// RocTotalInfo counters
		public readonly HashSet<string> UsedPresentCodes = new HashSet<string>();
		public readonly Dictionary<string, int> Orders = new Dictionary<string, int>();	// paid orders: order id -> shop item id
		int nextIndex = 1;
		int nextUnitIndex;

		public Player(int id, string signInId)
		{
			Id = id;
			SignInId = signInId;
		}

		/// <summary>
		/// A new index for a unit, item, weapon, recipe, ticket or present (unique in the player).
		/// </summary>
		public int NewIndex()
		{
			return nextIndex++;
		}

		/// <summary>
		/// A new unit index; the first units are 0, 1, 2, ... (the tutorial names them).
		/// </summary>
		public int NewUnitIndex()
		{
			return nextUnitIndex++;
		}

		public Unit Unit(int unitIndex)
		{
			return Units.Find(u => u.Index == unitIndex);
		}

		public Item Item(int templateId)
		{
			return Items.Find(i => i.TemplateId == templateId);
		}

		public Ticket Ticket(int ticketId)
		{
			return Tickets.Find(t => t.TicketId == ticketId);
		}

		public Team TeamOf(Unit u)
		{
			return Array.Find(Teams, t => Array.IndexOf(t.Members, u.Index) >= 0);
		}

		public void Count(string total, int add)
		{
			int v;
			Totals.TryGetValue(total, out v);
			Totals[total] = v + add;
		}
	}

	public sealed class Unit
	{
		public int Index;
		public int StatusId;
		public int LooksId;
		public string Name = "";
		public int Rarity;
		public int StatusType;
		public int Level = 1;
		public int Exp;
		public int Life, Stamina, Attack, Defense, Move, Search, Luck, Combination;
		public int Attribute;
		public int Person;
		public int[] Skills = new int[3];
		public int[] Weapons = new int[3];
		public long GetTime;
	}

	public sealed class Team
	{
		public readonly int Number;
		public string Name = "";
		public int[] Members = { -1, -1, -1, -1, -1 };	// unit indexes, leader first
		public int State = 1;				// TEAM_STAND 1, TEAM_PLAY 2, TEAM_WAIT 3
		public int MapTemplateId;
		public long StartDate, EndDate;
		public int LifeNow;
		public readonly List<int[]> Route = new List<int[]>();	// x, y
		public int TargetLandmarkId;
		public readonly List<Chapter> Chapters = new List<Chapter>();
		public readonly List<Log> Logs = new List<Log>();
		public readonly List<Queue> Queues = new List<Queue>();
		public readonly List<Scout> Scouts = new List<Scout>();	// units met, to catch after the run
		public Reward Reward;				// what the last run brought home

		public Team(int number)
		{
			Number = number;
		}
	}

	/// <summary>
	/// One stretch of a run (RocPioneerChapterInfo): a chapter of the map or of the landmark reached.
	/// </summary>
	public sealed class Chapter
	{
		public int Index, ChapterId, LandmarkId, RouteRatio;
		public long StartDate, EndDate;
	}

	/// <summary>
	/// A pending step of a run; PIONEER_UPDATE_QUEUE turns the due ones into logs.
	/// Kind 0 normal (a chapter's event), 1 landmark reached.
	/// </summary>
	public sealed class Queue
	{
		public int Index, Kind, ChapterIndex, LandmarkId, LandmarkIndex;
		public long StartDate;
	}

	public sealed class Log
	{
		public int Index, ChapterIndex, EventId, EventLogId, LandmarkId, EnemyId, TeamLife, EnemyLife, SpeechUnitIndex;
		public int IsSelect, SelectType;	// a question: IsSelect 1 until answered (SelectType the answer)
		public int[] GainItems = new int[5];
		public long ExecuteDate;
	}

	public sealed class Scout
	{
		public int Index, StatusId, LooksId, Rarity, StatusType, Level, Person, State, IsWinner;
		public int[] Skills = new int[3];
		public int Probability = 455;		// the chance to scout it, per mille (items add to it)
	}

	public sealed class Reward
	{
		public readonly List<int[]> Items = new List<int[]>();	// template id, count added
		public int Money;
		public readonly List<int[]> Exp = new List<int[]>();	// unit index, exp added, level up 0/1
		public readonly List<int> OpenedLandmarks = new List<int>();
		public int ExpEach;					// exp each member gets
		public int RankAll;
		public bool Withdrawn;					// brought home by PIONEER_END_FAILED: no rating reward
	}

	public sealed class Item
	{
		public int Index, TemplateId, Count;
	}

	public sealed class Weapon
	{
		public int Index, WeaponId, Count;
	}

	public sealed class Recipe
	{
		public int Index, RecipeId;
		public int[] ResultCounts = new int[3];
		public long GetTime;
	}

	public sealed class Ticket
	{
		public int Index, TicketId, Count;
	}

	public sealed class MapState
	{
		public int MapTemplateId;
		public int PioneerCount;
		public int PioneerRate;				// percent of the map explored
		public readonly SortedDictionary<int, LandmarkState> Landmarks = new SortedDictionary<int, LandmarkState>();	// by landmark id
		public readonly Dictionary<long, int[]> Totals = new Dictionary<long, int[]>();	// (landmark, get id) -> get, sale, use counts; first, new time
		public readonly List<List<int[]>> Routes = new List<List<int[]>>();	// the routes sent here
	}

	public sealed class LandmarkState
	{
		public int LandmarkId, Index, LifeNow, LifeMax, BattleWin, BaseOpen, CloudOpen, PioneerCount;
		public long LastAppearTime, DeathTime;
	}

	public sealed class Quest
	{
		public int Index, GroupId, Step;
		public int[] ClearFlags = new int[5];
		public long LastTime;
	}

	public sealed class Present
	{
		public int Index, State, Type, TargetPlayerId, CommentId, TemplateId, Count;
		public string Title = "", Text = "", Name = "";
		public int[] Values = new int[10];	// a unit's level, person, skills, rarity, status type
		public long GetTime, DeleteTime, LogTime;
	}

	public sealed class EventState
	{
		public int EventId, EntryFlag, LoginCount, Step;
		public long LastTime;
		public readonly SortedDictionary<int, int> PointsByDay = new SortedDictionary<int, int>();
		public readonly List<int[]> Claimed = new List<int[]>();	// bonus type (1 total, 2 daily), index
	}

	public sealed class Forest
	{
		public int Level = 1, Exp, Point, TutorialCount;
		public int[] UseItems = new int[3];
		public readonly List<ForestUnit> Units = new List<ForestUnit>();	// on the grass
		public readonly SortedDictionary<int, int[]> Got = new SortedDictionary<int, int[]>();	// status id -> count; first, new time in Times
		public readonly Dictionary<int, long[]> GotTimes = new Dictionary<int, long[]>();
		public long LastGrowTime;
	}

	public sealed class ForestUnit
	{
		public int Index, StatusId;
		public long AddTime, ChangeTime, GetTime;
	}

	public sealed class BookEntry
	{
		public int GetId, GetCount, SaleCount, UseCount;
		public long FirstGetTime, NewGetTime;
	}
}
