/*
 * Parse fills the raw record array, and Init must then run to group those records by chapter id,
 * each group sorted by event type.
 */
namespace MIRORIA.Net
{
	using System;
	using System.Collections.Generic;

	public class Tm_pioneer_chapter : IMsgPack
	{
		public Tm_pioneer_chapter_list[] items;
		
		//Variables
		public Dictionary<int, List<Tm_pioneer_chapter_list>> Items { get; private set; }

		//Methods
		public void Init()
		{
			// Without parsed records, Items is left as it was.
			if (items == null) return;

			Items = new Dictionary<int, List<Tm_pioneer_chapter_list>>();
			foreach (var item in items)
			{
				if (!Items.ContainsKey(item.chapter_id)) Items[item.chapter_id] = new List<Tm_pioneer_chapter_list>();
				Items[item.chapter_id].Add(item);
			}
			// Sorts ascending: subtracting event_type gives a negative result when a comes first.
			foreach (var id in Items.Keys) Items[id].Sort((a, b) => { return a.event_type - b.event_type; });
		}

    public void Parse(object[] obj) {
            items = MsgPackHelper.ParseArrayList<Tm_pioneer_chapter_list>(obj);
    }
  }
}
