/*
 * Builds the quest_clear request, which carries one int, quest_group_id. Each override defers to
 * the base first: base validation, then a full-int-range IsValid_int check; base post text, then
 * quest_group_id=value; base packed elements, then the id, which Unpack reads back by position.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
    public class ReqApiQuestClear : ReqApiBase
    {
        public ReqApiQuestClear()
        {
        }

        public override string ApiName
        {
            get
            {
                return "quest_clear";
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

        public int quest_group_id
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

            if (!IsValid_int(
                this.quest_group_id,
                true,
                int.MinValue,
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
            // For quest_group_id 12 with no base text the output is "quest_group_id=12"; when
            // there is base text, the & added just before joins the two.
            sb.Append("quest_group_id=" + this.quest_group_id);
            return sb.ToString();
        }

        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.quest_group_id);

            return objList.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            // Convert.ToInt32 maps a null element to 0 and throws OverflowException for a value
            // beyond int range.
            this.quest_group_id = System.Convert.ToInt32(obj[count++]);
        }
    }
}
