/*
 * Keeps a unit-list filter as an integer type code, 0 after construction or Init, and tests owned
 * units against it.
 */
namespace MIRORIA {
    public class UnitListFilter {
        private int type;

        public UnitListFilter() {
            this.Init();
        }

        public int Type {
            get {
                return this.type;
            }
        }

        public void Init() {
            this.type = 0;
        }

        /// <summary>
        /// The code is cast to UnitListFilterType and its enum name forms the localization key.
        /// </summary>
        public string Name {
            get {
                var _type = (UnitListFilterType)type;
                return Localization.Localize("UNIT_LIST_FILTER_TYPE_" + _type.ToString());
            }
        }

        public void UpdateType(int _type) {
            this.type = _type;
        }
      #region Filter
        /// <summary>
        /// Codes 4 to 6 match Attribute 2, 0 and 1; 1 to 3 match TeamNumber 0 to 2; 10 keeps
        /// equipped units and 11 unequipped ones; any other code, 0 included, keeps every unit.
        /// </summary>
        public bool Filter(OwnUnitData unit) {
            switch (this.type) {
                case 4:
                    return unit.Attribute == 2;

                case 5:
                    return unit.Attribute == 0;

                case 6:
                    return unit.Attribute == 1;

                case 1:
                    return unit.TeamNumber == 0;

                case 2:
                    return unit.TeamNumber == 1;

                case 3:
                    return unit.TeamNumber == 2;

                case 10:
                    return unit.EquipmentID != 0;

                case 11:
                    return unit.EquipmentID == 0;
            }

            return true;
        }
      #endregion
    }
}
