// Game-server stand-in: one record of a reply (a Roc* class of the client) or one master-data row
// (a Tm_*_list class), built by field name and written in the client's Parse order. The layouts are
// in Records.txt and Tables.txt; a field left unset is 0, "" or an empty list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GameServer.Wire
{
	public sealed class Layout
	{
		public string Name;
		public int Code;	// -1: no class-code slot
		public string[] Fields;
		public string[] Types;
		public Dictionary<string, int> Index = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		static Dictionary<string, Layout> records;
		static Dictionary<string, Layout> tables;

		public static Layout Record(string name)
		{
			if (records == null) {
				records = Read("Records.txt", true);
			}
			return records[name];
		}

		public static Layout Table(string name)
		{
			return Tables[name];
		}

		public static Dictionary<string, Layout> Tables {
			get {
				if (tables == null) {
					tables = Read("Tables.txt", false);
				}
				return tables;
			}
		}

		static Dictionary<string, Layout> Read(string resource, bool withCode)
		{
			var ret = new Dictionary<string, Layout>();
			using (var reader = new StreamReader(typeof(Layout).Assembly.GetManifestResourceStream(resource))) {
				string line;
				while ((line = reader.ReadLine()) != null) {
					if (line.Length == 0 || line[0] == '#') {
						continue;
					}
					string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					var layout = new Layout();
					layout.Name = parts[0];
					int first = 1;
					if (withCode) {
						layout.Code = int.Parse(parts[1]);
						first = 2;
					}
					else {
						layout.Code = -1;
					}
					int n = parts.Length - first;
					layout.Fields = new string[n];
					layout.Types = new string[n];
					for (int i = 0; i < n; i++) {
						string[] f = parts[first + i].Split(':', 2);
						layout.Fields[i] = f[0];
						layout.Types[i] = f[1];
						layout.Index[f[0]] = i;
					}
					ret[layout.Name] = layout;
				}
			}
			return ret;
		}
	}

	public sealed class Rec
	{
		public readonly Layout Layout;
		readonly object[] values;

		Rec(Layout layout)
		{
			Layout = layout;
			values = new object[layout.Fields.Length];
		}

		/// <summary>
		/// A reply record, e.g. Rec.Of("RocItemInfo", new { ItemIndex = 1, ItemTemplateId = 0x400010, ItemCount = 3 }).
		/// </summary>
		public static Rec Of(string name, object fields = null)
		{
			return new Rec(Layout.Record(name)).SetAll(fields);
		}

		/// <summary>
		/// A master-data row of the table (e.g. "Tm_item_info").
		/// </summary>
		public static Rec Row(string table, object fields)
		{
			return new Rec(Layout.Table(table)).SetAll(fields);
		}

		public string Name { get { return Layout.Name; } }

		public Rec SetAll(object fields)
		{
			if (fields != null) {
				foreach (PropertyInfo p in fields.GetType().GetProperties()) {
					Set(p.Name, p.GetValue(fields));
				}
			}
			return this;
		}

		public Rec Set(string field, object value)
		{
			int i;
			if (!Layout.Index.TryGetValue(field, out i)) {
				throw new ArgumentException(Layout.Name + " has no field " + field);
			}
			values[i] = value;
			return this;
		}

		public object Get(string field)
		{
			int i = Layout.Index[field];
			return values[i] ?? Default(Layout.Types[i]);
		}

		public int Int(string field)
		{
			return Convert.ToInt32(Get(field));
		}

		public object[] ToWire()
		{
			var ret = new List<object>();
			if (Layout.Code >= 0) {
				ret.Add(Layout.Code);
			}
			for (int i = 0; i < values.Length; i++) {
				ret.Add(Wire(Layout.Types[i], values[i] ?? Default(Layout.Types[i])));
			}
			return ret.ToArray();
		}

		static object Default(string type)
		{
			switch (type[0]) {
			case 'i': return 0;
			case 'u': return 0UL;
			case 's': return "";
			case 'L': return new object[0];
			case 'R': return Of(type.Substring(2));
			}
			return 0;
		}

		static object Wire(string type, object value)
		{
			switch (type[0]) {
			case 'i': return Convert.ToInt64(value);
			case 'u': return Convert.ToUInt64(value);
			case 's': return value.ToString();
			case 'R': return ((Rec)value).ToWire();
			case 'L':
				var list = new List<object>();
				foreach (object item in (IEnumerable)value) {
					list.Add(((Rec)item).ToWire());
				}
				return list.ToArray();
			}
			return value;
		}
	}
}
