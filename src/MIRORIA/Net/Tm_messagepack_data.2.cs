namespace MIRORIA.Net
{
	// The rest of the generated master-data classes: the rows of every table and the tables
	// without lookups (those live in their own Tm_<name>.cs). Each row is read by position, so
	// the column order below is the order the data must follow.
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
	public class Tm_event_quest_list : IMsgPack
	{
		public Tm_event_quest_list_list[] items;
		public Tm_event_quest_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_event_quest_list_list> (obj);
		}
	}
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
	public class Tm_invitation_bonus_list : IMsgPack
	{
		public Tm_invitation_bonus_list_list[] items;
		public Tm_invitation_bonus_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_invitation_bonus_list_list> (obj);
		}
	}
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
	public class Tm_other_bonus_list : IMsgPack
	{
		public Tm_other_bonus_list_list[] items;
		public Tm_other_bonus_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_other_bonus_list_list> (obj);
		}
	}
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
	public class Tm_pioneer_battle_log_info : IMsgPack
	{
		public Tm_pioneer_battle_log_info_list[] items;
		public Tm_pioneer_battle_log_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_battle_log_info_list> (obj);
		}
	}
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
	public class Tm_pioneer_enemy_info : IMsgPack
	{
		public Tm_pioneer_enemy_info_list[] items;
		public Tm_pioneer_enemy_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_enemy_info_list> (obj);
		}
	}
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
	public class Tm_ticket_info : IMsgPack
	{
		public Tm_ticket_info_list[] items;
		public Tm_ticket_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_ticket_info_list> (obj);
		}
	}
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
	public class Tm_unit_evolve_list : IMsgPack
	{
		public Tm_unit_evolve_list_list[] items;
		public Tm_unit_evolve_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_evolve_list_list> (obj);
		}
	}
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
	public class Tm_unit_lvup_info : IMsgPack
	{
		public Tm_unit_lvup_info_list[] items;
		public Tm_unit_lvup_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_lvup_info_list> (obj);
		}
	}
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
	public class Tm_unit_rarity_info : IMsgPack
	{
		public Tm_unit_rarity_info_list[] items;
		public Tm_unit_rarity_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unit_rarity_info_list> (obj);
		}
	}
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
	public class Tm_unlock_list : IMsgPack
	{
		public Tm_unlock_list_list[] items;
		public Tm_unlock_list () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_unlock_list_list> (obj);
		}
	}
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
	public class Tm_weapon_info : IMsgPack
	{
		public Tm_weapon_info_list[] items;
		public Tm_weapon_info () {}
		public void Parse (object[] obj) {
			items = MsgPackHelper.ParseArrayList<Tm_weapon_info_list> (obj);
		}
	}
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
