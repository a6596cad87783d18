/*
 * Builds the unit_acquire_skill request from nine ints: base_unit_index, base_unit_status_id,
 * use_unit_index, use_unit_status_id, add_skill_id, delete_skill_pos, delete_skill_id,
 * item_template_id and item_count. IsValid runs the base checks, then each field in declaration
 * order, stopping at the first failure. Eight fields take bounds 0 and int.MaxValue, and
 * delete_skill_pos takes 0 and 2. ToPostData, Pack and Unpack all walk the same nine fields in
 * that order after the base's data, so adding or moving a field means changing all four methods
 * together.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
    public class ReqApiUnitAcquireSkill : ReqApiBase
    {
        public ReqApiUnitAcquireSkill()
        {
        }

        public override string ApiName
        {
            get
            {
                return "unit_acquire_skill";
            }
        }
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }

        public int base_unit_index
        {
            get;
            set;
        }
        public int base_unit_status_id
        {
            get;
            set;
        }
        public int use_unit_index
        {
            get;
            set;
        }
        public int use_unit_status_id
        {
            get;
            set;
        }
        public int add_skill_id
        {
            get;
            set;
        }
        public int delete_skill_pos
        {
            get;
            set;
        }
        public int delete_skill_id
        {
            get;
            set;
        }
        public int item_template_id
        {
            get;
            set;
        }
        public int item_count
        {
            get;
            set;
        }

        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            // A lower bound of 0 with upper int.MaxValue means only negatives fall outside the
            // given range; an unset field is 0, equal to the lower bound.
            if (!IsValid_int(
                this.base_unit_index,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            if (!IsValid_int(
                this.base_unit_status_id,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            if (!IsValid_int(
                this.use_unit_index,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            if (!IsValid_int(
                this.use_unit_status_id,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            if (!IsValid_int(
                this.add_skill_id,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            // The only narrow range in this method: bounds 0 and 2 for delete_skill_pos.
            if (!IsValid_int(
                this.delete_skill_pos,
                true,
                0,
                2))
            {
                return false;
            }

            if (!IsValid_int(
                this.delete_skill_id,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            if (!IsValid_int(
                this.item_template_id,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }

            // Last check; reaching the return below means the base and all nine fields passed.
            if (!IsValid_int(
                this.item_count,
                true,
                0,
                int.MaxValue))
            {
                return false;
            }
            return true;
        }
        public override string ToPostData()
        {
            StringBuilder sb = new System.Text.StringBuilder();

            sb.Append(base.ToPostData());
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
            // Worked case: with all nine fields 0 and no base text the output is
            // "base_unit_index=0&base_unit_status_id=0&...&item_count=0", nine pairs joined by &,
            // the first without its own separator.
            sb.Append("base_unit_index=" + this.base_unit_index);
            sb.Append("&base_unit_status_id=" + this.base_unit_status_id);
            sb.Append("&use_unit_index=" + this.use_unit_index);
            sb.Append("&use_unit_status_id=" + this.use_unit_status_id);
            sb.Append("&add_skill_id=" + this.add_skill_id);
            sb.Append("&delete_skill_pos=" + this.delete_skill_pos);
            sb.Append("&delete_skill_id=" + this.delete_skill_id);
            sb.Append("&item_template_id=" + this.item_template_id);
            sb.Append("&item_count=" + this.item_count);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            // Built fresh per call, so repeated Pack calls return independent arrays reflecting
            // current field values.
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            // Element order here fixes the positions Unpack reads: base elements occupy the start
            // of the array, then these nine follow.
            objList.Add(this.base_unit_index);
            objList.Add(this.base_unit_status_id);
            objList.Add(this.use_unit_index);
            objList.Add(this.use_unit_status_id);
            objList.Add(this.add_skill_id);
            objList.Add(this.delete_skill_pos);
            objList.Add(this.delete_skill_id);
            objList.Add(this.item_template_id);
            objList.Add(this.item_count);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Nine positional reads follow base.Unpack, each doing Convert.ToInt32 and then a
            // one-step advance of count, so count ends nine past where the base left it. Null
            // elements become 0, and out-of-range numbers throw OverflowException.
            this.base_unit_index = System.Convert.ToInt32(obj[count++]);
            this.base_unit_status_id = System.Convert.ToInt32(obj[count++]);
            this.use_unit_index = System.Convert.ToInt32(obj[count++]);
            this.use_unit_status_id = System.Convert.ToInt32(obj[count++]);
            this.add_skill_id = System.Convert.ToInt32(obj[count++]);
            this.delete_skill_pos = System.Convert.ToInt32(obj[count++]);
            this.delete_skill_id = System.Convert.ToInt32(obj[count++]);
            this.item_template_id = System.Convert.ToInt32(obj[count++]);
            // An array shorter than the base elements plus nine throws IndexOutOfRangeException on
            // one of these reads.
            this.item_count = System.Convert.ToInt32(obj[count++]);
        }
    }
}
