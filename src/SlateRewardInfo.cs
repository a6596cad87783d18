/*
 * Copies one reward slot of a quest template row into a flat record that reward rows can display.
 * Each constructor copies the chosen slot's item id, count and special flag. It also copies the
 * row's name and its ten value fields, which are the same whichever slot is picked. An index with
 * no matching case leaves the id and count at 0 and the flag false.
 */
using UnityEngine;
using MIRORIA.Net;

public class SlateRewardInfo
{
	/// <summary>
	/// Map quest rows carry five slots, index 0 to 4.
	/// </summary>
	public SlateRewardInfo(Tm_map_quest_list_list info, int index) {
		switch (index) {
		case 0:
			ItemTemplateId = info.get_item_template_id_0;
			ItemCount = info.get_item_count_0;
			IsSpecial = info.special_flag_0 != 0;
			break;
		case 1:
			ItemTemplateId = info.get_item_template_id_1;
			ItemCount = info.get_item_count_1;
			IsSpecial = info.special_flag_1 != 0;
			break;
		case 2:
			ItemTemplateId = info.get_item_template_id_2;
			ItemCount = info.get_item_count_2;
			IsSpecial = info.special_flag_2 != 0;
			break;
		case 3:
			ItemTemplateId = info.get_item_template_id_3;
			ItemCount = info.get_item_count_3;
			IsSpecial = info.special_flag_3 != 0;
			break;
		case 4:
			ItemTemplateId = info.get_item_template_id_4;
			ItemCount = info.get_item_count_4;
			IsSpecial = info.special_flag_4 != 0;
			break;
		}
		Name = info.get_name;

		// The array always has ten entries; the unit reward path in SlateListItemReward reads only
		// indices 0 to 6.
		Value = new int[10];
		Value [0] = info.get_value00;
		Value [1] = info.get_value01;
		Value [2] = info.get_value02;
		Value [3] = info.get_value03;
		Value [4] = info.get_value04;
		Value [5] = info.get_value05;
		Value [6] = info.get_value06;
		Value [7] = info.get_value07;
		Value [8] = info.get_value08;
		Value [9] = info.get_value09;
	}
	/// <summary>
	/// Per-quest rows carry only three slots, index 0 to 2, so 3 and 4 fall through to the
	/// defaults.
	/// </summary>
	public SlateRewardInfo(Tm_quest_info_list info, int index) {
		switch (index) {
		case 0:
			ItemTemplateId = info.get_item_template_id_0;
			ItemCount = info.get_item_count_0;
			IsSpecial = info.special_flag_0 != 0;
			break;
		case 1:
			ItemTemplateId = info.get_item_template_id_1;
			ItemCount = info.get_item_count_1;
			IsSpecial = info.special_flag_1 != 0;
			break;
		case 2:
			ItemTemplateId = info.get_item_template_id_2;
			ItemCount = info.get_item_count_2;
			IsSpecial = info.special_flag_2 != 0;
			break;
		}
		Name = info.get_name;

		Value = new int[10];
		Value [0] = info.get_value00;
		Value [1] = info.get_value01;
		Value [2] = info.get_value02;
		Value [3] = info.get_value03;
		Value [4] = info.get_value04;
		Value [5] = info.get_value05;
		Value [6] = info.get_value06;
		Value [7] = info.get_value07;
		Value [8] = info.get_value08;
		Value [9] = info.get_value09;
	}

	public int ItemTemplateId { get; private set; }
	public int ItemCount { get; private set; }
	public bool IsSpecial { get; private set; }
	public string Name { get; private set; }
	/// <summary>
	/// The setters are private, but any holder can still write to the array contents.
	/// </summary>
	public int[] Value { get; private set; }
}
