/*
 * Turns table rows, each already unpacked into an object[] of column values, into typed C# objects
 * through IMsgPack.Parse. Row classes read each field from a fixed index, converting numbers with
 * System.Convert and text from UTF-8 byte arrays, so the order of reads in Parse is the order the
 * data must follow. Table classes hold one items array and fill it by passing their whole object[]
 * (one element per row) to MsgPackHelper.ParseArrayList, with the row class as the type argument.
 * No class shares state with another; each Parse only overwrites its own instance's public fields,
 * which hold 0 or null until it runs.
 */
namespace MIRORIA.Net
{
	/// <summary>
	/// Two-column row: map_template_id from obj[0], skill_id from obj[1]. Any array shorter than 2
	/// throws IndexOutOfRangeException at obj[1].
	/// </summary>
	public class Tm_pioneer_evaluation_match_skill_list : IMsgPack
	{
		public int map_template_id;
		public int skill_id;
		/// <summary>
		/// The constructor is empty, so every field stays 0 until Parse runs, and reading an
		/// unparsed instance gives zeros rather than an error.
		/// </summary>
		public Tm_pioneer_evaluation_match_skill_list () {}
		/// <summary>
		/// Columns are read and assigned in index order. If a later conversion throws, the fields
		/// already assigned keep their new values and the rest keep what they held before, so a
		/// failed Parse can leave an instance half-updated.
		/// </summary>
		public void Parse (object[] obj) {
			// Convert.ToInt32 accepts any IConvertible element, so a column unpacked as byte,
			// long, uint or a numeric string works. A null element becomes 0, a value outside the
			// Int32 range throws OverflowException, and a double such as 2.5 rounds to even,
			// giving 2.
			map_template_id = System.Convert.ToInt32 (obj[0]);
			skill_id = System.Convert.ToInt32 (obj[1]);
		}
	}
	/// <summary>
	/// Table wrapper: obj here is the list of rows, not one row's columns. The whole array goes to
	/// MsgPackHelper.ParseArrayList, whose type argument names Tm_pioneer_evaluation_rank_list as
	/// the element type of items.
	/// </summary>
	public class Tm_pioneer_evaluation_rank : IMsgPack
	{
		public Tm_pioneer_evaluation_rank_list[] items;
		public Tm_pioneer_evaluation_rank () {}
		public void Parse (object[] obj) {
			// items is reassigned on each call, so parsing again replaces the earlier rows instead
			// of adding to them.
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_evaluation_rank_list> (obj);
		}
	}
	/// <summary>
	/// Six columns: map_template_id and rank, then total, battle, search and skill points at obj[2]
	/// to obj[5]. Parse computes nothing, so total_point is whatever the data holds and is not
	/// checked against the other three.
	/// </summary>
	public class Tm_pioneer_evaluation_rank_list : IMsgPack
	{
		public int map_template_id;
		public int rank;
		public int total_point;
		public int battle_point;
		public int search_point;
		public int skill_point;
		public Tm_pioneer_evaluation_rank_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			rank = System.Convert.ToInt32 (obj[1]);
			total_point = System.Convert.ToInt32 (obj[2]);
			battle_point = System.Convert.ToInt32 (obj[3]);
			search_point = System.Convert.ToInt32 (obj[4]);
			skill_point = System.Convert.ToInt32 (obj[5]);
		}
	}
	/// <summary>
	/// Ten columns: map_template_id and rank, then four (item template id, count) pairs in the
	/// order total, battle, search, skill. Pair k starts at 2 + 2k, so the search pair (k = 2)
	/// reads obj[6] and obj[7].
	/// </summary>
	public class Tm_pioneer_evaluation_reward_list : IMsgPack
	{
		public int map_template_id;
		public int rank;
		public int gain_item_template_id_total;
		public int gain_item_count_total;
		public int gain_item_template_id_battle;
		public int gain_item_count_battle;
		public int gain_item_template_id_search;
		public int gain_item_count_search;
		public int gain_item_template_id_skill;
		public int gain_item_count_skill;
		public Tm_pioneer_evaluation_reward_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			rank = System.Convert.ToInt32 (obj[1]);
			gain_item_template_id_total = System.Convert.ToInt32 (obj[2]);
			gain_item_count_total = System.Convert.ToInt32 (obj[3]);
			gain_item_template_id_battle = System.Convert.ToInt32 (obj[4]);
			gain_item_count_battle = System.Convert.ToInt32 (obj[5]);
			gain_item_template_id_search = System.Convert.ToInt32 (obj[6]);
			gain_item_count_search = System.Convert.ToInt32 (obj[7]);
			gain_item_template_id_skill = System.Convert.ToInt32 (obj[8]);
			gain_item_count_skill = System.Convert.ToInt32 (obj[9]);
		}
	}
	/// <summary>
	/// Despite the _list suffix this is a single row of five columns. comp_value_0 to comp_value_2
	/// come from obj[2] to obj[4], right after map_event_comp_type.
	/// </summary>
	public class Tm_pioneer_event_list : IMsgPack
	{
		public int map_event_template_id;
		public int map_event_comp_type;
		public int comp_value_0;
		public int comp_value_1;
		public int comp_value_2;
		public Tm_pioneer_event_list () {}
		public void Parse (object[] obj) {
			map_event_template_id = System.Convert.ToInt32 (obj[0]);
			map_event_comp_type = System.Convert.ToInt32 (obj[1]);
			comp_value_0 = System.Convert.ToInt32 (obj[2]);
			comp_value_1 = System.Convert.ToInt32 (obj[3]);
			comp_value_2 = System.Convert.ToInt32 (obj[4]);
		}
	}
	/// <summary>
	/// Eighteen columns, obj[0] to obj[17]. A row shorter than 18 elements throws at the first
	/// missing index, after the earlier fields are already set.
	/// </summary>
	public class Tm_pioneer_landmark_info_list : IMsgPack
	{
		public int landmark_id;
		public int type;
		public int enemy_id;
		public int resurrection_time;
		/// <summary>
		/// healing_time is the only ulong in this row. Convert.ToUInt64 throws OverflowException on
		/// a negative value, which every int column here would accept.
		/// </summary>
		public ulong healing_time;
		public int healing_life;
		public int enemy_draw_type;
		public int draw_type;
		public int draw_value0;
		public int draw_value1;
		public int draw_value2;
		public int draw_value3;
		public int appearance_time;
		public int landmark_asset_id;
		public int division_type;
		public int event_bg_type;
		public int visible_direction_type;
		public int enemy_silhouette_flag;
		public Tm_pioneer_landmark_info_list () {}
		/// <summary>
		/// A maintainer adding a column must append it at obj[18] or renumber every read after the
		/// insertion point, since nothing here matches columns by name.
		/// </summary>
		public void Parse (object[] obj) {
			landmark_id = System.Convert.ToInt32 (obj[0]);
			type = System.Convert.ToInt32 (obj[1]);
			enemy_id = System.Convert.ToInt32 (obj[2]);
			resurrection_time = System.Convert.ToInt32 (obj[3]);
			healing_time = System.Convert.ToUInt64 (obj[4]);
			healing_life = System.Convert.ToInt32 (obj[5]);
			enemy_draw_type = System.Convert.ToInt32 (obj[6]);
			draw_type = System.Convert.ToInt32 (obj[7]);
			// draw_value0 to draw_value3 are consecutive columns, so draw_valueN comes from obj[8
			// + N]. For example, draw_value2 reads obj[10].
			draw_value0 = System.Convert.ToInt32 (obj[8]);
			draw_value1 = System.Convert.ToInt32 (obj[9]);
			draw_value2 = System.Convert.ToInt32 (obj[10]);
			draw_value3 = System.Convert.ToInt32 (obj[11]);
			appearance_time = System.Convert.ToInt32 (obj[12]);
			landmark_asset_id = System.Convert.ToInt32 (obj[13]);
			division_type = System.Convert.ToInt32 (obj[14]);
			event_bg_type = System.Convert.ToInt32 (obj[15]);
			visible_direction_type = System.Convert.ToInt32 (obj[16]);
			enemy_silhouette_flag = System.Convert.ToInt32 (obj[17]);
		}
	}
	/// <summary>
	/// Table wrapper whose items are Tm_pioneer_landmark_points_list rows built by
	/// MsgPackHelper.ParseArrayList from the whole row list.
	/// </summary>
	public class Tm_pioneer_landmark_points : IMsgPack
	{
		public Tm_pioneer_landmark_points_list[] items;
		public Tm_pioneer_landmark_points () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_landmark_points_list> (obj);
		}
	}
	/// <summary>
	/// Thirteen columns: map_template_id, four position values, vector_w and vector_h, four
	/// collision values, then landmark_id at 11 and cloud_type at 12. Inserting a column anywhere
	/// before index 11 shifts both of those.
	/// </summary>
	public class Tm_pioneer_landmark_points_list : IMsgPack
	{
		public int map_template_id;
		public int position_x;
		public int position_y;
		public int position_left;
		public int position_bottom;
		public int vector_w;
		public int vector_h;
		public int collision_x;
		public int collision_y;
		public int collision_w;
		public int collision_h;
		public int landmark_id;
		public int cloud_type;
		public Tm_pioneer_landmark_points_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			position_x = System.Convert.ToInt32 (obj[1]);
			position_y = System.Convert.ToInt32 (obj[2]);
			position_left = System.Convert.ToInt32 (obj[3]);
			position_bottom = System.Convert.ToInt32 (obj[4]);
			vector_w = System.Convert.ToInt32 (obj[5]);
			vector_h = System.Convert.ToInt32 (obj[6]);
			// The collision rectangle is read as four independent ints. No relation between it and
			// the position or vector values is enforced here.
			collision_x = System.Convert.ToInt32 (obj[7]);
			collision_y = System.Convert.ToInt32 (obj[8]);
			collision_w = System.Convert.ToInt32 (obj[9]);
			collision_h = System.Convert.ToInt32 (obj[10]);
			landmark_id = System.Convert.ToInt32 (obj[11]);
			cloud_type = System.Convert.ToInt32 (obj[12]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_link_landmark_info_list rows; obj is the row list, passed
	/// unchanged to MsgPackHelper.ParseArrayList.
	/// </summary>
	public class Tm_pioneer_link_landmark_info : IMsgPack
	{
		public Tm_pioneer_link_landmark_info_list[] items;
		public Tm_pioneer_link_landmark_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_link_landmark_info_list> (obj);
		}
	}
	/// <summary>
	/// Twenty-four columns. The five numbered slots are stored as three separate blocks, not
	/// interleaved: landmark_idN at 9 + N, draw_countN at 14 + N, first_flagN at 19 + N. Slot 2
	/// therefore reads obj[11], obj[16] and obj[21].
	/// </summary>
	public class Tm_pioneer_link_landmark_info_list : IMsgPack
	{
		public int link_landmark_id;
		public int map_template_id;
		public int draw_type;
		public int draw_value0;
		public int draw_value1;
		public int draw_value2;
		public int draw_value3;
		public int loop_flag;
		public int reset_flag;
		public int landmark_id0;
		public int landmark_id1;
		public int landmark_id2;
		public int landmark_id3;
		public int landmark_id4;
		public int draw_count0;
		public int draw_count1;
		public int draw_count2;
		public int draw_count3;
		public int draw_count4;
		public int first_flag0;
		public int first_flag1;
		public int first_flag2;
		public int first_flag3;
		public int first_flag4;
		public Tm_pioneer_link_landmark_info_list () {}
		public void Parse (object[] obj) {
			link_landmark_id = System.Convert.ToInt32 (obj[0]);
			map_template_id = System.Convert.ToInt32 (obj[1]);
			draw_type = System.Convert.ToInt32 (obj[2]);
			// draw_value0 to draw_value3 sit at obj[3] to obj[6], so in this row draw_valueN is
			// obj[3 + N]. That differs from the landmark info row, where the same names start at
			// obj[8].
			draw_value0 = System.Convert.ToInt32 (obj[3]);
			draw_value1 = System.Convert.ToInt32 (obj[4]);
			draw_value2 = System.Convert.ToInt32 (obj[5]);
			draw_value3 = System.Convert.ToInt32 (obj[6]);
			// loop_flag and reset_flag are read as plain ints, so any integer is stored unchanged
			// and nothing limits them to 0 or 1.
			loop_flag = System.Convert.ToInt32 (obj[7]);
			reset_flag = System.Convert.ToInt32 (obj[8]);
			landmark_id0 = System.Convert.ToInt32 (obj[9]);
			landmark_id1 = System.Convert.ToInt32 (obj[10]);
			landmark_id2 = System.Convert.ToInt32 (obj[11]);
			landmark_id3 = System.Convert.ToInt32 (obj[12]);
			landmark_id4 = System.Convert.ToInt32 (obj[13]);
			draw_count0 = System.Convert.ToInt32 (obj[14]);
			draw_count1 = System.Convert.ToInt32 (obj[15]);
			draw_count2 = System.Convert.ToInt32 (obj[16]);
			draw_count3 = System.Convert.ToInt32 (obj[17]);
			draw_count4 = System.Convert.ToInt32 (obj[18]);
			first_flag0 = System.Convert.ToInt32 (obj[19]);
			first_flag1 = System.Convert.ToInt32 (obj[20]);
			first_flag2 = System.Convert.ToInt32 (obj[21]);
			first_flag3 = System.Convert.ToInt32 (obj[22]);
			first_flag4 = System.Convert.ToInt32 (obj[23]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_local_notification_info_list rows, filled in one call to
	/// MsgPackHelper.ParseArrayList.
	/// </summary>
	public class Tm_pioneer_local_notification_info : IMsgPack
	{
		public Tm_pioneer_local_notification_info_list[] items;
		public Tm_pioneer_local_notification_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_local_notification_info_list> (obj);
		}
	}
	/// <summary>
	/// Three columns in the order type, time, id. local_notification_id comes last, at obj[2], not
	/// first.
	/// </summary>
	public class Tm_pioneer_local_notification_info_list : IMsgPack
	{
		public int local_notification_type;
		public int local_notification_time;
		public int local_notification_id;
		public Tm_pioneer_local_notification_info_list () {}
		public void Parse (object[] obj) {
			local_notification_type = System.Convert.ToInt32 (obj[0]);
			local_notification_time = System.Convert.ToInt32 (obj[1]);
			local_notification_id = System.Convert.ToInt32 (obj[2]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_map_chapter_list rows.
	/// </summary>
	public class Tm_pioneer_map_chapter : IMsgPack
	{
		public Tm_pioneer_map_chapter_list[] items;
		public Tm_pioneer_map_chapter () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_map_chapter_list> (obj);
		}
	}
	/// <summary>
	/// Seven columns: map_template_id, chapter_id, chapter_rate, enemy_id, map_event_template_id at
	/// 4, division_time_id at 5 and local_notification_id at 6.
	/// </summary>
	public class Tm_pioneer_map_chapter_list : IMsgPack
	{
		public int map_template_id;
		public int chapter_id;
		public int chapter_rate;
		public int enemy_id;
		public int map_event_template_id;
		public int division_time_id;
		public int local_notification_id;
		public Tm_pioneer_map_chapter_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			chapter_id = System.Convert.ToInt32 (obj[1]);
			chapter_rate = System.Convert.ToInt32 (obj[2]);
			enemy_id = System.Convert.ToInt32 (obj[3]);
			map_event_template_id = System.Convert.ToInt32 (obj[4]);
			division_time_id = System.Convert.ToInt32 (obj[5]);
			local_notification_id = System.Convert.ToInt32 (obj[6]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_map_info_list rows.
	/// </summary>
	public class Tm_pioneer_map_info : IMsgPack
	{
		public Tm_pioneer_map_info_list[] items;
		public Tm_pioneer_map_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_map_info_list> (obj);
		}
	}
	/// <summary>
	/// Six columns: map_template_id, the vector_w and vector_h pair, the first_x and first_y pair,
	/// then bg_type at obj[5].
	/// </summary>
	public class Tm_pioneer_map_info_list : IMsgPack
	{
		public int map_template_id;
		public int vector_w;
		public int vector_h;
		public int first_x;
		public int first_y;
		public int bg_type;
		public Tm_pioneer_map_info_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			vector_w = System.Convert.ToInt32 (obj[1]);
			vector_h = System.Convert.ToInt32 (obj[2]);
			first_x = System.Convert.ToInt32 (obj[3]);
			first_y = System.Convert.ToInt32 (obj[4]);
			bg_type = System.Convert.ToInt32 (obj[5]);
		}
	}
	/// <summary>
	/// Seven columns that share five names with Tm_pioneer_map_chapter_list but at other indices.
	/// landmark_id at 1 pushes chapter_id to 2 and chapter_rate to 3, and next_map_template_id
	/// takes index 4, which the chapter row uses for map_event_template_id.
	/// </summary>
	public class Tm_pioneer_map_landmark_chapter_list : IMsgPack
	{
		public int map_template_id;
		public int landmark_id;
		public int chapter_id;
		public int chapter_rate;
		public int next_map_template_id;
		public int map_event_template_id;
		public int division_time_id;
		public Tm_pioneer_map_landmark_chapter_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			landmark_id = System.Convert.ToInt32 (obj[1]);
			chapter_id = System.Convert.ToInt32 (obj[2]);
			chapter_rate = System.Convert.ToInt32 (obj[3]);
			next_map_template_id = System.Convert.ToInt32 (obj[4]);
			map_event_template_id = System.Convert.ToInt32 (obj[5]);
			division_time_id = System.Convert.ToInt32 (obj[6]);
		}
	}
	/// <summary>
	/// Two columns: team_move at obj[0] and correction_value at obj[1]. This is the smallest layout
	/// together with the other two-column rows.
	/// </summary>
	public class Tm_pioneer_move_correction_info_list : IMsgPack
	{
		public int team_move;
		public int correction_value;
		public Tm_pioneer_move_correction_info_list () {}
		public void Parse (object[] obj) {
			team_move = System.Convert.ToInt32 (obj[0]);
			correction_value = System.Convert.ToInt32 (obj[1]);
		}
	}
	/// <summary>
	/// Eleven columns: two header values, then three blocks of three, with next_map_template_id_N
	/// at 2 + N, comp_value_N at 5 + N and value_N at 8 + N. Slot 1 reads obj[3], obj[6] and
	/// obj[9].
	/// </summary>
	public class Tm_pioneer_next_map_list : IMsgPack
	{
		public int next_map_template_id;
		public int next_map_type;
		public int next_map_template_id_0;
		public int next_map_template_id_1;
		public int next_map_template_id_2;
		public int comp_value_0;
		public int comp_value_1;
		public int comp_value_2;
		public int value_0;
		public int value_1;
		public int value_2;
		public Tm_pioneer_next_map_list () {}
		public void Parse (object[] obj) {
			// next_map_template_id at obj[0] is a separate column from next_map_template_id_0 at
			// obj[2]. Both are read, and neither is derived from the other.
			next_map_template_id = System.Convert.ToInt32 (obj[0]);
			next_map_type = System.Convert.ToInt32 (obj[1]);
			next_map_template_id_0 = System.Convert.ToInt32 (obj[2]);
			next_map_template_id_1 = System.Convert.ToInt32 (obj[3]);
			next_map_template_id_2 = System.Convert.ToInt32 (obj[4]);
			comp_value_0 = System.Convert.ToInt32 (obj[5]);
			comp_value_1 = System.Convert.ToInt32 (obj[6]);
			comp_value_2 = System.Convert.ToInt32 (obj[7]);
			value_0 = System.Convert.ToInt32 (obj[8]);
			value_1 = System.Convert.ToInt32 (obj[9]);
			value_2 = System.Convert.ToInt32 (obj[10]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_reward_list rows.
	/// </summary>
	public class Tm_pioneer_reward : IMsgPack
	{
		public Tm_pioneer_reward_list[] items;
		public Tm_pioneer_reward () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_reward_list> (obj);
		}
	}
	/// <summary>
	/// Seventeen columns: pioneer_reward_id, then five interleaved (template id, count, rate)
	/// triples with slot k starting at 1 + 3k, and gain_exp_count last at 16. Slot 4 reads obj[13],
	/// obj[14] and obj[15].
	/// </summary>
	public class Tm_pioneer_reward_list : IMsgPack
	{
		public int pioneer_reward_id;
		public int gain_item_template_id_0;
		public int gain_item_count_0;
		public int gain_item_rate_0;
		public int gain_item_template_id_1;
		public int gain_item_count_1;
		public int gain_item_rate_1;
		public int gain_item_template_id_2;
		public int gain_item_count_2;
		public int gain_item_rate_2;
		public int gain_item_template_id_3;
		public int gain_item_count_3;
		public int gain_item_rate_3;
		public int gain_item_template_id_4;
		public int gain_item_count_4;
		public int gain_item_rate_4;
		public int gain_exp_count;
		public Tm_pioneer_reward_list () {}
		public void Parse (object[] obj) {
			pioneer_reward_id = System.Convert.ToInt32 (obj[0]);
			gain_item_template_id_0 = System.Convert.ToInt32 (obj[1]);
			gain_item_count_0 = System.Convert.ToInt32 (obj[2]);
			// gain_item_rate_N is stored as read. No total across the five rates is checked here.
			gain_item_rate_0 = System.Convert.ToInt32 (obj[3]);
			gain_item_template_id_1 = System.Convert.ToInt32 (obj[4]);
			gain_item_count_1 = System.Convert.ToInt32 (obj[5]);
			gain_item_rate_1 = System.Convert.ToInt32 (obj[6]);
			gain_item_template_id_2 = System.Convert.ToInt32 (obj[7]);
			gain_item_count_2 = System.Convert.ToInt32 (obj[8]);
			gain_item_rate_2 = System.Convert.ToInt32 (obj[9]);
			gain_item_template_id_3 = System.Convert.ToInt32 (obj[10]);
			gain_item_count_3 = System.Convert.ToInt32 (obj[11]);
			gain_item_rate_3 = System.Convert.ToInt32 (obj[12]);
			gain_item_template_id_4 = System.Convert.ToInt32 (obj[13]);
			gain_item_count_4 = System.Convert.ToInt32 (obj[14]);
			gain_item_rate_4 = System.Convert.ToInt32 (obj[15]);
			gain_exp_count = System.Convert.ToInt32 (obj[16]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_select_list rows.
	/// </summary>
	public class Tm_pioneer_select : IMsgPack
	{
		public Tm_pioneer_select_list[] items;
		public Tm_pioneer_select () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_select_list> (obj);
		}
	}
	/// <summary>
	/// Five columns: pioneer_select_id, then the answer chapter ids a to d at obj[1] to obj[4].
	/// </summary>
	public class Tm_pioneer_select_list : IMsgPack
	{
		public int pioneer_select_id;
		public int ans_a_chapter_id;
		public int ans_b_chapter_id;
		public int ans_c_chapter_id;
		public int ans_d_chapter_id;
		public Tm_pioneer_select_list () {}
		public void Parse (object[] obj) {
			pioneer_select_id = System.Convert.ToInt32 (obj[0]);
			ans_a_chapter_id = System.Convert.ToInt32 (obj[1]);
			ans_b_chapter_id = System.Convert.ToInt32 (obj[2]);
			ans_c_chapter_id = System.Convert.ToInt32 (obj[3]);
			ans_d_chapter_id = System.Convert.ToInt32 (obj[4]);
		}
	}
	/// <summary>
	/// Four columns: map_template_id, stamina, pioneer_time and pioneer_event_num, all read as int.
	/// </summary>
	public class Tm_pioneer_time_info_list : IMsgPack
	{
		public int map_template_id;
		public int stamina;
		public int pioneer_time;
		public int pioneer_event_num;
		public Tm_pioneer_time_info_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			stamina = System.Convert.ToInt32 (obj[1]);
			pioneer_time = System.Convert.ToInt32 (obj[2]);
			pioneer_event_num = System.Convert.ToInt32 (obj[3]);
		}
	}
	/// <summary>
	/// Thirteen columns. Unlike the blocked layouts elsewhere, text_id_N and jump_type_N alternate,
	/// at 3 + 2N and 4 + 2N, so slot 3 reads obj[9] and obj[10].
	/// </summary>
	public class Tm_pioneer_tips_info_list : IMsgPack
	{
		public int map_template_id;
		public int priority;
		public int comp_type;
		public int text_id_0;
		public int jump_type_0;
		public int text_id_1;
		public int jump_type_1;
		public int text_id_2;
		public int jump_type_2;
		public int text_id_3;
		public int jump_type_3;
		public int text_id_4;
		public int jump_type_4;
		public Tm_pioneer_tips_info_list () {}
		public void Parse (object[] obj) {
			map_template_id = System.Convert.ToInt32 (obj[0]);
			priority = System.Convert.ToInt32 (obj[1]);
			comp_type = System.Convert.ToInt32 (obj[2]);
			text_id_0 = System.Convert.ToInt32 (obj[3]);
			jump_type_0 = System.Convert.ToInt32 (obj[4]);
			text_id_1 = System.Convert.ToInt32 (obj[5]);
			jump_type_1 = System.Convert.ToInt32 (obj[6]);
			text_id_2 = System.Convert.ToInt32 (obj[7]);
			jump_type_2 = System.Convert.ToInt32 (obj[8]);
			text_id_3 = System.Convert.ToInt32 (obj[9]);
			jump_type_3 = System.Convert.ToInt32 (obj[10]);
			text_id_4 = System.Convert.ToInt32 (obj[11]);
			jump_type_4 = System.Convert.ToInt32 (obj[12]);
		}
	}
	/// <summary>
	/// Eleven columns, with start_time and end_time read as ulong at obj[4] and obj[5].
	/// Tm_quest_event_list_list reads its start_time and end_time as int, so a field name does not
	/// fix its range across classes.
	/// </summary>
	public class Tm_pioneer_world_info_list : IMsgPack
	{
		public int world_no;
		public int stage_no;
		public int map_template_id;
		public int draw_flag;
		public ulong start_time;
		public ulong end_time;
		public int stamina_scale;
		public int use_stamina;
		public int landmark_asset_id;
		public int event_id;
		public int event_bg_type;
		public Tm_pioneer_world_info_list () {}
		public void Parse (object[] obj) {
			world_no = System.Convert.ToInt32 (obj[0]);
			stage_no = System.Convert.ToInt32 (obj[1]);
			map_template_id = System.Convert.ToInt32 (obj[2]);
			draw_flag = System.Convert.ToInt32 (obj[3]);
			// Convert.ToUInt64 accepts any non-negative integer up to 18,446,744,073,709,551,615
			// and throws OverflowException on a negative one. A null element yields 0.
			start_time = System.Convert.ToUInt64 (obj[4]);
			end_time = System.Convert.ToUInt64 (obj[5]);
			stamina_scale = System.Convert.ToInt32 (obj[6]);
			use_stamina = System.Convert.ToInt32 (obj[7]);
			landmark_asset_id = System.Convert.ToInt32 (obj[8]);
			event_id = System.Convert.ToInt32 (obj[9]);
			event_bg_type = System.Convert.ToInt32 (obj[10]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_quest_event_list_list rows.
	/// </summary>
	public class Tm_quest_event_list : IMsgPack
	{
		public Tm_quest_event_list_list[] items;
		public Tm_quest_event_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_quest_event_list_list> (obj);
		}
	}
	/// <summary>
	/// Forty-four columns, obj[0] to obj[43]: seven header values, clear_valueNN at 7 to 11 and
	/// clear_id_NN at 12 to 16 as separate blocks, five (item template id, count) pairs at 17 + 2k,
	/// get_name at 27, get_value00 to 06 at 28 to 34, then dates, times, week_flag, day, and
	/// add_quest_id_0 to _2 at 41 to 43.
	/// </summary>
	public class Tm_quest_event_list_list : IMsgPack
	{
		public int quest_id;
		public int draw_flag;
		public int quest_type;
		public int difficulty;
		public int view_priority;
		public int time_limit;
		public int clear_type;
		public int clear_value00;
		public int clear_value01;
		public int clear_value02;
		public int clear_value03;
		public int clear_value04;
		public int clear_id_00;
		public int clear_id_01;
		public int clear_id_02;
		public int clear_id_03;
		public int clear_id_04;
		public int get_item_template_id_0;
		public int get_item_count_0;
		public int get_item_template_id_1;
		public int get_item_count_1;
		public int get_item_template_id_2;
		public int get_item_count_2;
		public int get_item_template_id_3;
		public int get_item_count_3;
		public int get_item_template_id_4;
		public int get_item_count_4;
		public string get_name;
		public int get_value00;
		public int get_value01;
		public int get_value02;
		public int get_value03;
		public int get_value04;
		public int get_value05;
		public int get_value06;
		public ulong start_date;
		public ulong end_date;
		public int start_time;
		public int end_time;
		public int week_flag;
		public int day;
		public int add_quest_id_0;
		public int add_quest_id_1;
		public int add_quest_id_2;
		public Tm_quest_event_list_list () {}
		public void Parse (object[] obj) {
			quest_id = System.Convert.ToInt32 (obj[0]);
			draw_flag = System.Convert.ToInt32 (obj[1]);
			quest_type = System.Convert.ToInt32 (obj[2]);
			difficulty = System.Convert.ToInt32 (obj[3]);
			view_priority = System.Convert.ToInt32 (obj[4]);
			time_limit = System.Convert.ToInt32 (obj[5]);
			clear_type = System.Convert.ToInt32 (obj[6]);
			clear_value00 = System.Convert.ToInt32 (obj[7]);
			clear_value01 = System.Convert.ToInt32 (obj[8]);
			clear_value02 = System.Convert.ToInt32 (obj[9]);
			clear_value03 = System.Convert.ToInt32 (obj[10]);
			clear_value04 = System.Convert.ToInt32 (obj[11]);
			clear_id_00 = System.Convert.ToInt32 (obj[12]);
			clear_id_01 = System.Convert.ToInt32 (obj[13]);
			clear_id_02 = System.Convert.ToInt32 (obj[14]);
			clear_id_03 = System.Convert.ToInt32 (obj[15]);
			clear_id_04 = System.Convert.ToInt32 (obj[16]);
			get_item_template_id_0 = System.Convert.ToInt32 (obj[17]);
			get_item_count_0 = System.Convert.ToInt32 (obj[18]);
			get_item_template_id_1 = System.Convert.ToInt32 (obj[19]);
			get_item_count_1 = System.Convert.ToInt32 (obj[20]);
			get_item_template_id_2 = System.Convert.ToInt32 (obj[21]);
			get_item_count_2 = System.Convert.ToInt32 (obj[22]);
			get_item_template_id_3 = System.Convert.ToInt32 (obj[23]);
			get_item_count_3 = System.Convert.ToInt32 (obj[24]);
			get_item_template_id_4 = System.Convert.ToInt32 (obj[25]);
			get_item_count_4 = System.Convert.ToInt32 (obj[26]);
			// The name column must arrive as a byte[]. The as cast turns any other type, or a null
			// element, into null, and Encoding.UTF8.GetString then throws ArgumentNullException.
			// Invalid UTF-8 bytes become U+FFFD instead of failing.
			get_name = System.Text.Encoding.UTF8.GetString (obj[27] as byte[]);
			get_value00 = System.Convert.ToInt32 (obj[28]);
			get_value01 = System.Convert.ToInt32 (obj[29]);
			get_value02 = System.Convert.ToInt32 (obj[30]);
			get_value03 = System.Convert.ToInt32 (obj[31]);
			get_value04 = System.Convert.ToInt32 (obj[32]);
			get_value05 = System.Convert.ToInt32 (obj[33]);
			get_value06 = System.Convert.ToInt32 (obj[34]);
			// The dates are ulong at obj[35] and obj[36], while start_time and end_time right
			// after them are int at obj[37] and obj[38]. Swapping the two pairs' types would
			// change which values overflow.
			start_date = System.Convert.ToUInt64 (obj[35]);
			end_date = System.Convert.ToUInt64 (obj[36]);
			start_time = System.Convert.ToInt32 (obj[37]);
			end_time = System.Convert.ToInt32 (obj[38]);
			week_flag = System.Convert.ToInt32 (obj[39]);
			day = System.Convert.ToInt32 (obj[40]);
			add_quest_id_0 = System.Convert.ToInt32 (obj[41]);
			add_quest_id_1 = System.Convert.ToInt32 (obj[42]);
			add_quest_id_2 = System.Convert.ToInt32 (obj[43]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_quest_info_list rows.
	/// </summary>
	public class Tm_quest_info : IMsgPack
	{
		public Tm_quest_info_list[] items;
		public Tm_quest_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_quest_info_list> (obj);
		}
	}
	/// <summary>
	/// Twenty-six columns: six header values, three (template id, count, special_flag) triples at 6
	/// + 3k, get_name at 15, and get_value00 to 09 at 16 to 25. This row has single clear_id and
	/// clear_value columns where the list rows have five of each.
	/// </summary>
	public class Tm_quest_info_list : IMsgPack
	{
		public int quest_id;
		public int quest_type;
		public int difficulty;
		public int clear_type;
		public int clear_id;
		public int clear_value;
		public int get_item_template_id_0;
		public int get_item_count_0;
		public int special_flag_0;
		public int get_item_template_id_1;
		public int get_item_count_1;
		public int special_flag_1;
		public int get_item_template_id_2;
		public int get_item_count_2;
		public int special_flag_2;
		public string get_name;
		public int get_value00;
		public int get_value01;
		public int get_value02;
		public int get_value03;
		public int get_value04;
		public int get_value05;
		public int get_value06;
		public int get_value07;
		public int get_value08;
		public int get_value09;
		public Tm_quest_info_list () {}
		public void Parse (object[] obj) {
			quest_id = System.Convert.ToInt32 (obj[0]);
			quest_type = System.Convert.ToInt32 (obj[1]);
			difficulty = System.Convert.ToInt32 (obj[2]);
			clear_type = System.Convert.ToInt32 (obj[3]);
			clear_id = System.Convert.ToInt32 (obj[4]);
			clear_value = System.Convert.ToInt32 (obj[5]);
			get_item_template_id_0 = System.Convert.ToInt32 (obj[6]);
			get_item_count_0 = System.Convert.ToInt32 (obj[7]);
			special_flag_0 = System.Convert.ToInt32 (obj[8]);
			get_item_template_id_1 = System.Convert.ToInt32 (obj[9]);
			get_item_count_1 = System.Convert.ToInt32 (obj[10]);
			special_flag_1 = System.Convert.ToInt32 (obj[11]);
			get_item_template_id_2 = System.Convert.ToInt32 (obj[12]);
			get_item_count_2 = System.Convert.ToInt32 (obj[13]);
			special_flag_2 = System.Convert.ToInt32 (obj[14]);
			// Same byte[] requirement as the other name columns; here the name sits right after
			// the third triple, which ends at obj[14].
			get_name = System.Text.Encoding.UTF8.GetString (obj[15] as byte[]);
			get_value00 = System.Convert.ToInt32 (obj[16]);
			get_value01 = System.Convert.ToInt32 (obj[17]);
			get_value02 = System.Convert.ToInt32 (obj[18]);
			get_value03 = System.Convert.ToInt32 (obj[19]);
			get_value04 = System.Convert.ToInt32 (obj[20]);
			get_value05 = System.Convert.ToInt32 (obj[21]);
			get_value06 = System.Convert.ToInt32 (obj[22]);
			get_value07 = System.Convert.ToInt32 (obj[23]);
			get_value08 = System.Convert.ToInt32 (obj[24]);
			get_value09 = System.Convert.ToInt32 (obj[25]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_quest_main_list_list rows.
	/// </summary>
	public class Tm_quest_main_list : IMsgPack
	{
		public Tm_quest_main_list_list[] items;
		public Tm_quest_main_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_quest_main_list_list> (obj);
		}
	}
	/// <summary>
	/// Matches the first 35 columns of Tm_quest_event_list_list, obj[0] to obj[34] through
	/// get_value06, but has no date, time, week_flag or day columns, so add_quest_id_0 to _2 land
	/// at 35 to 37. A 38-element main row read as an event row throws at obj[38].
	/// </summary>
	public class Tm_quest_main_list_list : IMsgPack
	{
		public int quest_id;
		public int draw_flag;
		public int quest_type;
		public int difficulty;
		public int view_priority;
		public int time_limit;
		public int clear_type;
		public int clear_value00;
		public int clear_value01;
		public int clear_value02;
		public int clear_value03;
		public int clear_value04;
		public int clear_id_00;
		public int clear_id_01;
		public int clear_id_02;
		public int clear_id_03;
		public int clear_id_04;
		public int get_item_template_id_0;
		public int get_item_count_0;
		public int get_item_template_id_1;
		public int get_item_count_1;
		public int get_item_template_id_2;
		public int get_item_count_2;
		public int get_item_template_id_3;
		public int get_item_count_3;
		public int get_item_template_id_4;
		public int get_item_count_4;
		public string get_name;
		public int get_value00;
		public int get_value01;
		public int get_value02;
		public int get_value03;
		public int get_value04;
		public int get_value05;
		public int get_value06;
		public int add_quest_id_0;
		public int add_quest_id_1;
		public int add_quest_id_2;
		public Tm_quest_main_list_list () {}
		public void Parse (object[] obj) {
			quest_id = System.Convert.ToInt32 (obj[0]);
			draw_flag = System.Convert.ToInt32 (obj[1]);
			quest_type = System.Convert.ToInt32 (obj[2]);
			difficulty = System.Convert.ToInt32 (obj[3]);
			view_priority = System.Convert.ToInt32 (obj[4]);
			time_limit = System.Convert.ToInt32 (obj[5]);
			clear_type = System.Convert.ToInt32 (obj[6]);
			clear_value00 = System.Convert.ToInt32 (obj[7]);
			clear_value01 = System.Convert.ToInt32 (obj[8]);
			clear_value02 = System.Convert.ToInt32 (obj[9]);
			clear_value03 = System.Convert.ToInt32 (obj[10]);
			clear_value04 = System.Convert.ToInt32 (obj[11]);
			clear_id_00 = System.Convert.ToInt32 (obj[12]);
			clear_id_01 = System.Convert.ToInt32 (obj[13]);
			clear_id_02 = System.Convert.ToInt32 (obj[14]);
			clear_id_03 = System.Convert.ToInt32 (obj[15]);
			clear_id_04 = System.Convert.ToInt32 (obj[16]);
			get_item_template_id_0 = System.Convert.ToInt32 (obj[17]);
			get_item_count_0 = System.Convert.ToInt32 (obj[18]);
			get_item_template_id_1 = System.Convert.ToInt32 (obj[19]);
			get_item_count_1 = System.Convert.ToInt32 (obj[20]);
			get_item_template_id_2 = System.Convert.ToInt32 (obj[21]);
			get_item_count_2 = System.Convert.ToInt32 (obj[22]);
			get_item_template_id_3 = System.Convert.ToInt32 (obj[23]);
			get_item_count_3 = System.Convert.ToInt32 (obj[24]);
			get_item_template_id_4 = System.Convert.ToInt32 (obj[25]);
			get_item_count_4 = System.Convert.ToInt32 (obj[26]);
			get_name = System.Text.Encoding.UTF8.GetString (obj[27] as byte[]);
			get_value00 = System.Convert.ToInt32 (obj[28]);
			get_value01 = System.Convert.ToInt32 (obj[29]);
			get_value02 = System.Convert.ToInt32 (obj[30]);
			get_value03 = System.Convert.ToInt32 (obj[31]);
			get_value04 = System.Convert.ToInt32 (obj[32]);
			get_value05 = System.Convert.ToInt32 (obj[33]);
			get_value06 = System.Convert.ToInt32 (obj[34]);
			// add_quest_id_N comes from obj[35 + N]; in the event-list row the same field is
			// obj[41 + N].
			add_quest_id_0 = System.Convert.ToInt32 (obj[35]);
			add_quest_id_1 = System.Convert.ToInt32 (obj[36]);
			add_quest_id_2 = System.Convert.ToInt32 (obj[37]);
		}
	}

	// The other tables' rows, and the tables without lookups (those live in their own
	// Tm_<name>.cs). Each row is read by position, so the column order below is the order the
	// data must follow.
	public class Tm_beginner_bonus_list_list : IMsgPack
	{
		public int count;
		public int gain_item_template_id;
		public int gain_item_count;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public Tm_beginner_bonus_list_list () {}
		/// <summary>
		/// Eleven columns: count, the gain item id and count, the name byte array at obj[3], and
		/// value00 to value06 right after it at 4 to 10.
		/// </summary>
		public void Parse (object[] obj) {
			count = System.Convert.ToInt32 (obj[0]);
			gain_item_template_id = System.Convert.ToInt32 (obj[1]);
			gain_item_count = System.Convert.ToInt32 (obj[2]);
			name = System.Text.Encoding.UTF8.GetString (obj[3] as byte[]);
			value00 = System.Convert.ToInt32 (obj[4]);
			value01 = System.Convert.ToInt32 (obj[5]);
			value02 = System.Convert.ToInt32 (obj[6]);
			value03 = System.Convert.ToInt32 (obj[7]);
			value04 = System.Convert.ToInt32 (obj[8]);
			value05 = System.Convert.ToInt32 (obj[9]);
			value06 = System.Convert.ToInt32 (obj[10]);
		}
	}
	/// <summary>
	/// Thirteen columns. name sits at obj[5] after special_flag, so valueNN is obj[6 + NN]; for
	/// example, value04 reads obj[10].
	/// </summary>
	public class Tm_event_bonus_login_list_list : IMsgPack
	{
		public int event_id;
		public int count;
		public int gain_item_template_id;
		public int gain_item_count;
		public int special_flag;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public Tm_event_bonus_login_list_list () {}
		public void Parse (object[] obj) {
			event_id = System.Convert.ToInt32 (obj[0]);
			count = System.Convert.ToInt32 (obj[1]);
			gain_item_template_id = System.Convert.ToInt32 (obj[2]);
			gain_item_count = System.Convert.ToInt32 (obj[3]);
			special_flag = System.Convert.ToInt32 (obj[4]);
			name = System.Text.Encoding.UTF8.GetString (obj[5] as byte[]);
			value00 = System.Convert.ToInt32 (obj[6]);
			value01 = System.Convert.ToInt32 (obj[7]);
			value02 = System.Convert.ToInt32 (obj[8]);
			value03 = System.Convert.ToInt32 (obj[9]);
			value04 = System.Convert.ToInt32 (obj[10]);
			value05 = System.Convert.ToInt32 (obj[11]);
			value06 = System.Convert.ToInt32 (obj[12]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_event_quest_list_list rows.
	/// </summary>
	public class Tm_event_quest_list : IMsgPack
	{
		public Tm_event_quest_list_list[] items;
		public Tm_event_quest_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_event_quest_list_list> (obj);
		}
	}
	/// <summary>
	/// Forty-two columns: six header values, quest_id_00 to _04 at 6 to 10, five (template id,
	/// count, special_flag) triples at 11 + 3k, get_name at 26, get_value00 to 09 at 27 to 36, and
	/// next_quest_group_id_0 to _4 at 37 to 41. Triple 3 reads obj[20], obj[21] and obj[22].
	/// </summary>
	public class Tm_event_quest_list_list : IMsgPack
	{
		public int quest_group_id;
		public int map_template_id;
		public int landmark_id;
		public int type;
		public int draw_flag;
		public int last_flag;
		public int quest_id_00;
		public int quest_id_01;
		public int quest_id_02;
		public int quest_id_03;
		public int quest_id_04;
		public int get_item_template_id_0;
		public int get_item_count_0;
		public int special_flag_0;
		public int get_item_template_id_1;
		public int get_item_count_1;
		public int special_flag_1;
		public int get_item_template_id_2;
		public int get_item_count_2;
		public int special_flag_2;
		public int get_item_template_id_3;
		public int get_item_count_3;
		public int special_flag_3;
		public int get_item_template_id_4;
		public int get_item_count_4;
		public int special_flag_4;
		public string get_name;
		public int get_value00;
		public int get_value01;
		public int get_value02;
		public int get_value03;
		public int get_value04;
		public int get_value05;
		public int get_value06;
		public int get_value07;
		public int get_value08;
		public int get_value09;
		public int next_quest_group_id_0;
		public int next_quest_group_id_1;
		public int next_quest_group_id_2;
		public int next_quest_group_id_3;
		public int next_quest_group_id_4;
		public Tm_event_quest_list_list () {}
		public void Parse (object[] obj) {
			quest_group_id = System.Convert.ToInt32 (obj[0]);
			map_template_id = System.Convert.ToInt32 (obj[1]);
			landmark_id = System.Convert.ToInt32 (obj[2]);
			type = System.Convert.ToInt32 (obj[3]);
			draw_flag = System.Convert.ToInt32 (obj[4]);
			last_flag = System.Convert.ToInt32 (obj[5]);
			quest_id_00 = System.Convert.ToInt32 (obj[6]);
			quest_id_01 = System.Convert.ToInt32 (obj[7]);
			quest_id_02 = System.Convert.ToInt32 (obj[8]);
			quest_id_03 = System.Convert.ToInt32 (obj[9]);
			quest_id_04 = System.Convert.ToInt32 (obj[10]);
			get_item_template_id_0 = System.Convert.ToInt32 (obj[11]);
			get_item_count_0 = System.Convert.ToInt32 (obj[12]);
			special_flag_0 = System.Convert.ToInt32 (obj[13]);
			get_item_template_id_1 = System.Convert.ToInt32 (obj[14]);
			get_item_count_1 = System.Convert.ToInt32 (obj[15]);
			special_flag_1 = System.Convert.ToInt32 (obj[16]);
			get_item_template_id_2 = System.Convert.ToInt32 (obj[17]);
			get_item_count_2 = System.Convert.ToInt32 (obj[18]);
			special_flag_2 = System.Convert.ToInt32 (obj[19]);
			get_item_template_id_3 = System.Convert.ToInt32 (obj[20]);
			get_item_count_3 = System.Convert.ToInt32 (obj[21]);
			special_flag_3 = System.Convert.ToInt32 (obj[22]);
			get_item_template_id_4 = System.Convert.ToInt32 (obj[23]);
			get_item_count_4 = System.Convert.ToInt32 (obj[24]);
			special_flag_4 = System.Convert.ToInt32 (obj[25]);
			// The name must again be a byte[]. Because it sits between the last triple and the
			// value block, a missing or extra column before it shifts every later field by one.
			get_name = System.Text.Encoding.UTF8.GetString (obj[26] as byte[]);
			get_value00 = System.Convert.ToInt32 (obj[27]);
			get_value01 = System.Convert.ToInt32 (obj[28]);
			get_value02 = System.Convert.ToInt32 (obj[29]);
			get_value03 = System.Convert.ToInt32 (obj[30]);
			get_value04 = System.Convert.ToInt32 (obj[31]);
			get_value05 = System.Convert.ToInt32 (obj[32]);
			get_value06 = System.Convert.ToInt32 (obj[33]);
			get_value07 = System.Convert.ToInt32 (obj[34]);
			get_value08 = System.Convert.ToInt32 (obj[35]);
			get_value09 = System.Convert.ToInt32 (obj[36]);
			next_quest_group_id_0 = System.Convert.ToInt32 (obj[37]);
			next_quest_group_id_1 = System.Convert.ToInt32 (obj[38]);
			next_quest_group_id_2 = System.Convert.ToInt32 (obj[39]);
			next_quest_group_id_3 = System.Convert.ToInt32 (obj[40]);
			next_quest_group_id_4 = System.Convert.ToInt32 (obj[41]);
		}
	}
	/// <summary>
	/// exp is read with ToUInt64, while Tm_unit_lvup_info_list reads its exp with ToInt32. A value
	/// above 2,147,483,647 fits here but throws there, and a negative value does the reverse.
	/// </summary>
	public class Tm_forest_lvup_info_list : IMsgPack
	{
		public int level;
		public ulong exp;
		public Tm_forest_lvup_info_list () {}
		public void Parse (object[] obj) {
			level = System.Convert.ToInt32 (obj[0]);
			exp = System.Convert.ToUInt64 (obj[1]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_invitation_bonus_list_list rows.
	/// </summary>
	public class Tm_invitation_bonus_list : IMsgPack
	{
		public Tm_invitation_bonus_list_list[] items;
		public Tm_invitation_bonus_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_invitation_bonus_list_list> (obj);
		}
	}
	/// <summary>
	/// Fourteen columns: count, money, the item id and count, the present item id and count at
	/// obj[4] and obj[5], name at 6, and value00 to value06 at 7 to 13.
	/// </summary>
	public class Tm_invitation_bonus_list_list : IMsgPack
	{
		public int count;
		public int money;
		public int item_template_id;
		public int item_count;
		public int present_item_template_id;
		public int present_item_count;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public Tm_invitation_bonus_list_list () {}
		public void Parse (object[] obj) {
			count = System.Convert.ToInt32 (obj[0]);
			money = System.Convert.ToInt32 (obj[1]);
			item_template_id = System.Convert.ToInt32 (obj[2]);
			item_count = System.Convert.ToInt32 (obj[3]);
			present_item_template_id = System.Convert.ToInt32 (obj[4]);
			present_item_count = System.Convert.ToInt32 (obj[5]);
			name = System.Text.Encoding.UTF8.GetString (obj[6] as byte[]);
			value00 = System.Convert.ToInt32 (obj[7]);
			value01 = System.Convert.ToInt32 (obj[8]);
			value02 = System.Convert.ToInt32 (obj[9]);
			value03 = System.Convert.ToInt32 (obj[10]);
			value04 = System.Convert.ToInt32 (obj[11]);
			value05 = System.Convert.ToInt32 (obj[12]);
			value06 = System.Convert.ToInt32 (obj[13]);
		}
	}
	/// <summary>
	/// Eleven columns ending with is_delete at obj[10]. It is read as a plain int, so any integer
	/// is accepted, not only 0 or 1.
	/// </summary>
	public class Tm_item_info_list : IMsgPack
	{
		public int item_template_id;
		public int category;
		public int rarity;
		public int item_use_type;
		public int item_value_0;
		public int exp_value;
		public int sale_value;
		public int use_money_type;
		public int view_priority;
		public int item_count_max;
		public int is_delete;
		public Tm_item_info_list () {}
		public void Parse (object[] obj) {
			item_template_id = System.Convert.ToInt32 (obj[0]);
			category = System.Convert.ToInt32 (obj[1]);
			rarity = System.Convert.ToInt32 (obj[2]);
			item_use_type = System.Convert.ToInt32 (obj[3]);
			item_value_0 = System.Convert.ToInt32 (obj[4]);
			exp_value = System.Convert.ToInt32 (obj[5]);
			sale_value = System.Convert.ToInt32 (obj[6]);
			use_money_type = System.Convert.ToInt32 (obj[7]);
			view_priority = System.Convert.ToInt32 (obj[8]);
			item_count_max = System.Convert.ToInt32 (obj[9]);
			is_delete = System.Convert.ToInt32 (obj[10]);
		}
	}
	/// <summary>
	/// Three columns: use_money_type, level and use_money, in that order.
	/// </summary>
	public class Tm_item_use_money_list_list : IMsgPack
	{
		public int use_money_type;
		public int level;
		public int use_money;
		public Tm_item_use_money_list_list () {}
		public void Parse (object[] obj) {
			use_money_type = System.Convert.ToInt32 (obj[0]);
			level = System.Convert.ToInt32 (obj[1]);
			use_money = System.Convert.ToInt32 (obj[2]);
		}
	}
	/// <summary>
	/// Twelve columns. table_no and index come first, name is at obj[4], and valueNN is obj[5 +
	/// NN].
	/// </summary>
	public class Tm_login_bonus_list_list : IMsgPack
	{
		public int table_no;
		public int index;
		public int gain_item_template_id;
		public int gain_item_count;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public Tm_login_bonus_list_list () {}
		public void Parse (object[] obj) {
			table_no = System.Convert.ToInt32 (obj[0]);
			index = System.Convert.ToInt32 (obj[1]);
			gain_item_template_id = System.Convert.ToInt32 (obj[2]);
			gain_item_count = System.Convert.ToInt32 (obj[3]);
			name = System.Text.Encoding.UTF8.GetString (obj[4] as byte[]);
			value00 = System.Convert.ToInt32 (obj[5]);
			value01 = System.Convert.ToInt32 (obj[6]);
			value02 = System.Convert.ToInt32 (obj[7]);
			value03 = System.Convert.ToInt32 (obj[8]);
			value04 = System.Convert.ToInt32 (obj[9]);
			value05 = System.Convert.ToInt32 (obj[10]);
			value06 = System.Convert.ToInt32 (obj[11]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_other_bonus_list_list rows.
	/// </summary>
	public class Tm_other_bonus_list : IMsgPack
	{
		public Tm_other_bonus_list_list[] items;
		public Tm_other_bonus_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_other_bonus_list_list> (obj);
		}
	}
	/// <summary>
	/// Five columns, with start_date and end_date read as ulong at obj[3] and obj[4]; a negative
	/// date value throws OverflowException.
	/// </summary>
	public class Tm_other_bonus_list_list : IMsgPack
	{
		public int type;
		public int gain_item_template_id;
		public int gain_item_count;
		public ulong start_date;
		public ulong end_date;
		public Tm_other_bonus_list_list () {}
		public void Parse (object[] obj) {
			type = System.Convert.ToInt32 (obj[0]);
			gain_item_template_id = System.Convert.ToInt32 (obj[1]);
			gain_item_count = System.Convert.ToInt32 (obj[2]);
			start_date = System.Convert.ToUInt64 (obj[3]);
			end_date = System.Convert.ToUInt64 (obj[4]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_battle_log_info_list rows.
	/// </summary>
	public class Tm_pioneer_battle_log_info : IMsgPack
	{
		public Tm_pioneer_battle_log_info_list[] items;
		public Tm_pioneer_battle_log_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_battle_log_info_list> (obj);
		}
	}
	/// <summary>
	/// Three columns: type, damage_rate and log_text_id. damage_rate is stored as the raw int from
	/// the data.
	/// </summary>
	public class Tm_pioneer_battle_log_info_list : IMsgPack
	{
		public int type;
		public int damage_rate;
		public int log_text_id;
		public Tm_pioneer_battle_log_info_list () {}
		public void Parse (object[] obj) {
			type = System.Convert.ToInt32 (obj[0]);
			damage_rate = System.Convert.ToInt32 (obj[1]);
			log_text_id = System.Convert.ToInt32 (obj[2]);
		}
	}
	/// <summary>
	/// Five columns: chapter_id, event_type, then three ids for map event, reward and select at
	/// obj[2] to obj[4].
	/// </summary>
	public class Tm_pioneer_chapter_list : IMsgPack
	{
		public int chapter_id;
		public int event_type;
		public int map_event_template_id;
		public int pioneer_reward_id;
		public int pioneer_select_id;
		public Tm_pioneer_chapter_list () {}
		public void Parse (object[] obj) {
			chapter_id = System.Convert.ToInt32 (obj[0]);
			event_type = System.Convert.ToInt32 (obj[1]);
			map_event_template_id = System.Convert.ToInt32 (obj[2]);
			pioneer_reward_id = System.Convert.ToInt32 (obj[3]);
			pioneer_select_id = System.Convert.ToInt32 (obj[4]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_pioneer_enemy_info_list rows.
	/// </summary>
	public class Tm_pioneer_enemy_info : IMsgPack
	{
		public Tm_pioneer_enemy_info_list[] items;
		public Tm_pioneer_enemy_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_enemy_info_list> (obj);
		}
	}
	/// <summary>
	/// Four columns: enemy_id, enemy_asset_id, life and map_scale, all int.
	/// </summary>
	public class Tm_pioneer_enemy_info_list : IMsgPack
	{
		public int enemy_id;
		public int enemy_asset_id;
		public int life;
		public int map_scale;
		public Tm_pioneer_enemy_info_list () {}
		public void Parse (object[] obj) {
			enemy_id = System.Convert.ToInt32 (obj[0]);
			enemy_asset_id = System.Convert.ToInt32 (obj[1]);
			life = System.Convert.ToInt32 (obj[2]);
			map_scale = System.Convert.ToInt32 (obj[3]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_ticket_info_list rows.
	/// </summary>
	public class Tm_ticket_info : IMsgPack
	{
		public Tm_ticket_info_list[] items;
		public Tm_ticket_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_ticket_info_list> (obj);
		}
	}
	/// <summary>
	/// Two columns: ticket_id and ticket_count_max.
	/// </summary>
	public class Tm_ticket_info_list : IMsgPack
	{
		public int ticket_id;
		public int ticket_count_max;
		public Tm_ticket_info_list () {}
		public void Parse (object[] obj) {
			ticket_id = System.Convert.ToInt32 (obj[0]);
			ticket_count_max = System.Convert.ToInt32 (obj[1]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_unit_evolve_list_list rows.
	/// </summary>
	public class Tm_unit_evolve_list : IMsgPack
	{
		public Tm_unit_evolve_list_list[] items;
		public Tm_unit_evolve_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_evolve_list_list> (obj);
		}
	}
	/// <summary>
	/// Three columns: base_unit_id, then two evolve ids at obj[1] and obj[2].
	/// </summary>
	public class Tm_unit_evolve_list_list : IMsgPack
	{
		public int base_unit_id;
		public int evolve_unit_id_0;
		public int evolve_unit_id_1;
		public Tm_unit_evolve_list_list () {}
		public void Parse (object[] obj) {
			base_unit_id = System.Convert.ToInt32 (obj[0]);
			evolve_unit_id_0 = System.Convert.ToInt32 (obj[1]);
			evolve_unit_id_1 = System.Convert.ToInt32 (obj[2]);
		}
	}
	/// <summary>
	/// Five columns: the status and looks ids, evolve_index, change_level and stamina.
	/// </summary>
	public class Tm_unit_looks_info_list : IMsgPack
	{
		public int unit_status_id;
		public int unit_looks_id;
		public int evolve_index;
		public int change_level;
		public int stamina;
		public Tm_unit_looks_info_list () {}
		public void Parse (object[] obj) {
			unit_status_id = System.Convert.ToInt32 (obj[0]);
			unit_looks_id = System.Convert.ToInt32 (obj[1]);
			evolve_index = System.Convert.ToInt32 (obj[2]);
			change_level = System.Convert.ToInt32 (obj[3]);
			stamina = System.Convert.ToInt32 (obj[4]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_unit_lvup_info_list rows.
	/// </summary>
	public class Tm_unit_lvup_info : IMsgPack
	{
		public Tm_unit_lvup_info_list[] items;
		public Tm_unit_lvup_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_lvup_info_list> (obj);
		}
	}
	/// <summary>
	/// Three columns with exp as int, so each exp value must fit in Int32 or Parse throws
	/// OverflowException at obj[1].
	/// </summary>
	public class Tm_unit_lvup_info_list : IMsgPack
	{
		public int level;
		public int exp;
		public int skill_acquire_discount;
		public Tm_unit_lvup_info_list () {}
		public void Parse (object[] obj) {
			level = System.Convert.ToInt32 (obj[0]);
			exp = System.Convert.ToInt32 (obj[1]);
			skill_acquire_discount = System.Convert.ToInt32 (obj[2]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_unit_rarity_info_list rows.
	/// </summary>
	public class Tm_unit_rarity_info : IMsgPack
	{
		public Tm_unit_rarity_info_list[] items;
		public Tm_unit_rarity_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_rarity_info_list> (obj);
		}
	}
	/// <summary>
	/// Eight columns: rarity, level_max, the ticket id and count, then the skill acquire item id
	/// and count at 4 and 5 and their _max pair at 6 and 7.
	/// </summary>
	public class Tm_unit_rarity_info_list : IMsgPack
	{
		public int rarity;
		public int level_max;
		public int get_ticket_id;
		public int get_ticket_count;
		public int skill_acquire_item_id;
		public int skill_acquire_item_count;
		public int skill_acquire_item_id_max;
		public int skill_acquire_item_count_max;
		public Tm_unit_rarity_info_list () {}
		public void Parse (object[] obj) {
			rarity = System.Convert.ToInt32 (obj[0]);
			level_max = System.Convert.ToInt32 (obj[1]);
			get_ticket_id = System.Convert.ToInt32 (obj[2]);
			get_ticket_count = System.Convert.ToInt32 (obj[3]);
			skill_acquire_item_id = System.Convert.ToInt32 (obj[4]);
			skill_acquire_item_count = System.Convert.ToInt32 (obj[5]);
			skill_acquire_item_id_max = System.Convert.ToInt32 (obj[6]);
			skill_acquire_item_count_max = System.Convert.ToInt32 (obj[7]);
		}
	}
	/// <summary>
	/// Two columns: form at obj[0] and percentage_9 at obj[1].
	/// </summary>
	public class Tm_unit_status_form_info_list : IMsgPack
	{
		public int form;
		public int percentage_9;
		public Tm_unit_status_form_info_list () {}
		public void Parse (object[] obj) {
			form = System.Convert.ToInt32 (obj[0]);
			percentage_9 = System.Convert.ToInt32 (obj[1]);
		}
	}
	/// <summary>
	/// Sixteen columns: unit_status_id and rarity, five (base, max) pairs for life, attack,
	/// defense, search and move at 2 + 2k, sale_value at 12, and skill_open_level_0 to _2 at 13 to
	/// 15. move reads obj[10] and move_max obj[11].
	/// </summary>
	public class Tm_unit_status_info_list : IMsgPack
	{
		public int unit_status_id;
		public int rarity;
		public int life;
		public int life_max;
		public int attack;
		public int attack_max;
		public int defense;
		public int defense_max;
		public int search;
		public int search_max;
		public int move;
		public int move_max;
		public int sale_value;
		public int skill_open_level_0;
		public int skill_open_level_1;
		public int skill_open_level_2;
		public Tm_unit_status_info_list () {}
		public void Parse (object[] obj) {
			unit_status_id = System.Convert.ToInt32 (obj[0]);
			rarity = System.Convert.ToInt32 (obj[1]);
			life = System.Convert.ToInt32 (obj[2]);
			life_max = System.Convert.ToInt32 (obj[3]);
			attack = System.Convert.ToInt32 (obj[4]);
			attack_max = System.Convert.ToInt32 (obj[5]);
			defense = System.Convert.ToInt32 (obj[6]);
			defense_max = System.Convert.ToInt32 (obj[7]);
			search = System.Convert.ToInt32 (obj[8]);
			search_max = System.Convert.ToInt32 (obj[9]);
			move = System.Convert.ToInt32 (obj[10]);
			move_max = System.Convert.ToInt32 (obj[11]);
			sale_value = System.Convert.ToInt32 (obj[12]);
			skill_open_level_0 = System.Convert.ToInt32 (obj[13]);
			skill_open_level_1 = System.Convert.ToInt32 (obj[14]);
			skill_open_level_2 = System.Convert.ToInt32 (obj[15]);
		}
	}
	/// <summary>
	/// Six columns: status_type, then life, attack, defense, search and move form values, in the
	/// same stat order as the status info row.
	/// </summary>
	public class Tm_unit_status_type_info_list : IMsgPack
	{
		public int status_type;
		public int life_form;
		public int attack_form;
		public int defense_form;
		public int search_form;
		public int move_form;
		public Tm_unit_status_type_info_list () {}
		public void Parse (object[] obj) {
			status_type = System.Convert.ToInt32 (obj[0]);
			life_form = System.Convert.ToInt32 (obj[1]);
			attack_form = System.Convert.ToInt32 (obj[2]);
			defense_form = System.Convert.ToInt32 (obj[3]);
			search_form = System.Convert.ToInt32 (obj[4]);
			move_form = System.Convert.ToInt32 (obj[5]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_unlock_list_list rows.
	/// </summary>
	public class Tm_unlock_list : IMsgPack
	{
		public Tm_unlock_list_list[] items;
		public Tm_unlock_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unlock_list_list> (obj);
		}
	}
	/// <summary>
	/// Two columns: unlock_id and unlock_open_id.
	/// </summary>
	public class Tm_unlock_list_list : IMsgPack
	{
		public int unlock_id;
		public int unlock_open_id;
		public Tm_unlock_list_list () {}
		public void Parse (object[] obj) {
			unlock_id = System.Convert.ToInt32 (obj[0]);
			unlock_open_id = System.Convert.ToInt32 (obj[1]);
		}
	}
	/// <summary>
	/// Table wrapper for Tm_weapon_info_list rows.
	/// </summary>
	public class Tm_weapon_info : IMsgPack
	{
		public Tm_weapon_info_list[] items;
		public Tm_weapon_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_weapon_info_list> (obj);
		}
	}
	/// <summary>
	/// Eight columns ending with skill_id_0 at obj[7], the only numbered skill column in this row.
	/// </summary>
	public class Tm_weapon_info_list : IMsgPack
	{
		public int weapon_id;
		public int weapon_looks_id;
		public int type;
		public int rarity;
		public int sale_value;
		public int view_priority;
		public int weapon_count_max;
		public int skill_id_0;
		public Tm_weapon_info_list () {}
		public void Parse (object[] obj) {
			weapon_id = System.Convert.ToInt32 (obj[0]);
			weapon_looks_id = System.Convert.ToInt32 (obj[1]);
			type = System.Convert.ToInt32 (obj[2]);
			rarity = System.Convert.ToInt32 (obj[3]);
			sale_value = System.Convert.ToInt32 (obj[4]);
			view_priority = System.Convert.ToInt32 (obj[5]);
			weapon_count_max = System.Convert.ToInt32 (obj[6]);
			skill_id_0 = System.Convert.ToInt32 (obj[7]);
		}
	}
}
