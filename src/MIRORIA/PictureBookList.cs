/*
 * Holds the static list of picture book entries, merging server records by item id, and builds a
 * unit's evolution tree from the unit evolve template table.
 */
using System.Collections.Generic;
using MIRORIA.Net;

namespace MIRORIA {
    public class PictureBookList {
        /// <summary>
        /// Makes List usable even if Init is never called.
        /// </summary>
        static PictureBookList() {
            PictureBookList.List = new List<PictureBookData>();
        }

        public static List<PictureBookData> List { get; private set; }

        /// <summary>
        /// Drops every entry, including ones that objects outside the list still hold.
        /// </summary>
        public static void Init() {
            PictureBookList.List = new List<PictureBookData>();
        }

        public static void UpdateFrom(RocPictureBookList ro) {
            PictureBookList.UpdateFrom(ro.PictureBookList);
        }

        public static void UpdateFrom(RocPictureBookInfo[] roList) {
            foreach (RocPictureBookInfo obj in roList) {
                PictureBookList.UpdateFrom(obj);
            }
        }

        /// <summary>
        /// Upsert by id: an unknown id adds a new entry, and a known id has its record replaced in
        /// place.
        /// </summary>
        public static void UpdateFrom(RocPictureBookInfo ro) {
            var data = GetDataFromID(ro.GetId);

            if (data == null) {
                PictureBookList.List.Add(new PictureBookData(ro));
            }
            else {
                data.UpdateFrom(ro);
            }
        }

        /// <summary>
        /// Linear search; returns the first entry with this id, or null.
        /// </summary>
        public static PictureBookData GetDataFromID(int id) {
            PictureBookData data = PictureBookList.List.Find(i => {
                return i.GetID == id;
            });

            return data;
        }

        public static List<PictureBookUnitTreeDiagramData> GetUnitTreeDiagram(int unitID) {
            return PictureBookList.AddUnitTreeDiagram(0, unitID);
        }

        /// <summary>
        /// Adds unitID at depth unitClass, then for each evolve row whose base is unitID recurses
        /// into both evolve ids at depth + 1 and merges the results. A unit already in the list is
        /// skipped, so its first depth is kept. Example: A evolves into B and C, and B into D,
        /// which gives A0, B1, D2, C1.
        /// </summary>
        public static List<PictureBookUnitTreeDiagramData> AddUnitTreeDiagram(int unitClass, int unitID) {
            List<PictureBookUnitTreeDiagramData> dataList = new List<PictureBookUnitTreeDiagramData>();
            dataList.Add(new PictureBookUnitTreeDiagramData(unitClass, unitID));

            var unitEvolveTable = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_evolve_list>();
            foreach (var unitEvolveData in unitEvolveTable.items) {
                if (unitEvolveData.base_unit_id != unitID) continue;

                // ***** EvolveUnit0ID
                foreach (var evolveUnit0Data in PictureBookList.AddUnitTreeDiagram(unitClass + 1, unitEvolveData.evolve_unit_id_0)) {
        			var existData = dataList.Find(s => {
        				return (s.UnitID == evolveUnit0Data.UnitID);
        			});
        			if (existData != null) continue;

                    dataList.Add(evolveUnit0Data);
                }

                // ***** EvolveUnit1ID
                foreach (var evolveUnit1Data in PictureBookList.AddUnitTreeDiagram(unitClass + 1, unitEvolveData.evolve_unit_id_1)) {
        			var existData = dataList.Find(s => {
        				return (s.UnitID == evolveUnit1Data.UnitID);
        			});
        			if (existData != null) continue;

                    dataList.Add(evolveUnit1Data);
                }
            }

            return dataList;
        }
    }

    /// <summary>
    /// One tree node: UnitClass is the evolution depth from the root unit (0), and UnitID is the
    /// unit.
    /// </summary>
    public class PictureBookUnitTreeDiagramData {
		public int UnitClass;
		public int UnitID;

		public PictureBookUnitTreeDiagramData(int unitClass, int unitID) {
			UnitClass = unitClass;
			UnitID = unitID;
		}
	}
}
