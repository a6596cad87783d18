/*
 * Wraps one server picture book record and exposes its id and get, use and sale counters, plus the
 * cached variants, as read-only properties. UpdateFrom swaps in a newer record, so any holder of
 * this object sees the new values without a new instance.
 */
using MIRORIA.Net;

namespace MIRORIA {
    public class PictureBookData {
        public PictureBookData(RocPictureBookInfo ro) {
            UpdateFrom(ro);
        }

        public int GetID {
            get {
                return this.m_ro.GetId;
            }
				}

        public int GetCount {
            get {
                return this.m_ro.GetCount;
            }
				}

        public int UseCount {
            get {
                return this.m_ro.UseCount;
            }
				}

        public int SaleCount {
            get {
                return this.m_ro.SaleCount;
            }
				}

        public int GetCountCache {
            get {
                return this.m_ro.GetCountCache;
            }
				}

        public int UseCountCache {
            get {
                return this.m_ro.UseCountCache;
            }
				}

        public int SaleCountCache {
            get {
                return this.m_ro.SaleCountCache;
            }
				}

        public void UpdateFrom(RocPictureBookInfo ro) {
            this.m_ro = ro;
        }

        /// <summary>
        /// Holds the latest record; every property reads from it, so a null record makes them
        /// throw.
        /// </summary>
        private RocPictureBookInfo m_ro;
    }
}
