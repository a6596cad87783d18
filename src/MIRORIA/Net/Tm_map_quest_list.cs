/*
 * Map quest group master table: Parse turns each element of the array into a row of forty-two
 * positional columns. A row ties a quest group to a map and a landmark. It lists up to five quest
 * ids, up to five reward slots (each a template id, a count and a special flag), a name with ten
 * values, and up to five following quest group ids. CopyFrom fills a row from an event quest group
 * row, so code that reads this row type can read both tables. The table class adds no lookup of
 * its own, only the items array.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_map_quest_list : IMsgPack
	{
		public Tm_map_quest_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			// Each element becomes one row, with no class code slot in front of them.
			items = MsgPackHelper.ParseArrayList<Tm_map_quest_list_list>(obj);
		}
		
		#endregion
	}

	public class Tm_map_quest_list_list : IMsgPack
	{
		public int quest_group_id;
		public int map_template_id;
		public int landmark_id;
		public int type;
		public int draw_flag;
		public int last_flag;
		/// <summary>
		/// The five quest id columns, numbered 00 to 04, come from array slots 6 to 10.
		/// </summary>
		public int quest_id_00;
		public int quest_id_01;
		public int quest_id_02;
		public int quest_id_03;
		public int quest_id_04;
		/// <summary>
		/// Reward slots come as triples of template id, count and special flag, filling array slots
		/// 11 to 25. A reward slot and its flag share the same trailing digit.
		/// </summary>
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
		/// <summary>
		/// The name is decoded as UTF-8 from slot 26, and the ten values that follow come from
		/// slots 27 to 36.
		/// </summary>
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
		/// <summary>
		/// The following quest group ids come from slots 37 to 41.
		/// </summary>
		public int next_quest_group_id_0;
		public int next_quest_group_id_1;
		public int next_quest_group_id_2;
		public int next_quest_group_id_3;
		public int next_quest_group_id_4;
		public Tm_map_quest_list_list () {}
		/// <summary>
		/// The slot order here is the wire order. Inserting or moving a column shifts every later
		/// index, and CopyFrom must follow the same change. If slot 26 is not a byte array, the as
		/// cast gives null and GetString throws ArgumentNullException.
		/// </summary>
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

		/// <summary>
		/// Takes every column of an event quest group, which has the same columns, so event
		/// quests are read through this one shape.
		/// </summary>
		public void CopyFrom(Tm_event_quest_list_list src)
		{
			// The copy follows the same column order as Parse. A column added to both row types
			// must be added here too; otherwise a copied row keeps whatever value that field held
			// before.
			quest_group_id = src.quest_group_id;
			map_template_id = src.map_template_id;
			landmark_id = src.landmark_id;
			type = src.type;
			draw_flag = src.draw_flag;
			last_flag = src.last_flag;
			quest_id_00 = src.quest_id_00;
			quest_id_01 = src.quest_id_01;
			quest_id_02 = src.quest_id_02;
			quest_id_03 = src.quest_id_03;
			quest_id_04 = src.quest_id_04;
			get_item_template_id_0 = src.get_item_template_id_0;
			get_item_count_0 = src.get_item_count_0;
			special_flag_0 = src.special_flag_0;
			get_item_template_id_1 = src.get_item_template_id_1;
			get_item_count_1 = src.get_item_count_1;
			special_flag_1 = src.special_flag_1;
			get_item_template_id_2 = src.get_item_template_id_2;
			get_item_count_2 = src.get_item_count_2;
			special_flag_2 = src.special_flag_2;
			get_item_template_id_3 = src.get_item_template_id_3;
			get_item_count_3 = src.get_item_count_3;
			special_flag_3 = src.special_flag_3;
			get_item_template_id_4 = src.get_item_template_id_4;
			get_item_count_4 = src.get_item_count_4;
			special_flag_4 = src.special_flag_4;
			// The name string reference is shared with the source row rather than decoded again.
			get_name = src.get_name;
			get_value00 = src.get_value00;
			get_value01 = src.get_value01;
			get_value02 = src.get_value02;
			get_value03 = src.get_value03;
			get_value04 = src.get_value04;
			get_value05 = src.get_value05;
			get_value06 = src.get_value06;
			get_value07 = src.get_value07;
			get_value08 = src.get_value08;
			get_value09 = src.get_value09;
			// The following quest group ids are copied as they are, so they still point into
			// whichever table the source row came from.
			next_quest_group_id_0 = src.next_quest_group_id_0;
			next_quest_group_id_1 = src.next_quest_group_id_1;
			next_quest_group_id_2 = src.next_quest_group_id_2;
			next_quest_group_id_3 = src.next_quest_group_id_3;
			next_quest_group_id_4 = src.next_quest_group_id_4;
		}
	}
}
