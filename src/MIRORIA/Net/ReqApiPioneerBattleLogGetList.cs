/*
 * Requests the pioneer battle log for the team given by team_number. IsValid, ToPostData, Pack and
 * Unpack each extend the base behavior with that one value, and Pack and Unpack keep it right
 * after the base data. On a non-error response, a battle log list and a battle info list are
 * stored in TeamList for the same team_number, each only when present and of the expected type.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 開拓バトルログ一覧を取得する
/// ReqApiPioneerBattleLogGetList
/// </summary>
namespace MIRORIA.Net
{
    public class ReqApiPioneerBattleLogGetList : ReqApiBase
    {
        // コンストラクタ
        public ReqApiPioneerBattleLogGetList()
        {

        }

        // 通信後処理
        public override void PostConnectProcess()
        {
            if (Response.IsError == true)
            {
                return;
            }

            // PioneerBattleLogList
            if (Response.Result.ContainsKey(ServerClassCode.RocPioneerBattleLogList))
            {
                // ContainsKey was checked just above, so the index lookup finds the entry; the as
                // cast still gives null for an entry of another type, and the null check then
                // skips storing it.
                RocPioneerBattleLogList pioneerBattleLogList = Response.Result[ServerClassCode.RocPioneerBattleLogList] as RocPioneerBattleLogList;
                if (pioneerBattleLogList != null)
                {
                    // The team_number set on this request is used here, not a number read from the
                    // response.
                    TeamList.SetBattleLogList(team_number, pioneerBattleLogList);
                }
            }

            // PioneerBattleInfo
            if (Response.Result.ContainsKey(ServerClassCode.RocPioneerBattleInfoList))
            {
                RocPioneerBattleInfoList battleInfoList = Response.Result[ServerClassCode.RocPioneerBattleInfoList] as RocPioneerBattleInfoList;
                if (battleInfoList != null)
                {
                    TeamList.SetBattleInfoList(team_number, battleInfoList);
                }
            }
        }

        ////////////////////////////////////////////////////////////////////////////////
        // プロパティ

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get { return "pioneer_battle_log_get_list"; }
        }

        public override bool IsSync
        {
            get { return false; }
        }

        public override bool IsSecure
        {
            get { return false; }
        }

        public int team_number
        {
            set;
            get;
        }

        ////////////////////////////////////////////////////////////////////////////////
        // 特殊メソッドオーバーライド

        public override bool IsValid()
        {
            if (base.IsValid() == false)
            {
                return false;
            }

            // team_number is checked with IsValid_int against the bounds 0 and 2; a failure makes
            // the whole request invalid.
            if (IsValid_int(team_number, true, 0, 2) == false)
            {
                return false;
            }

            return true;
        }

        public override string ToPostData()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(base.ToPostData());

            // The separator is added only when the base wrote something, so base output "a=b" with
            // team 1 gives "a=b&team_number=1", while empty base output gives just
            // "team_number=1".
            if (sb.Length > 0)
            {
                sb.Append("&");
            }
            sb.Append("team_number=" + team_number);

            return sb.ToString();
        }

        public override object[] Pack()
        {
            var objlist = new List<object>();

            objlist.AddRange(base.Pack());
            objlist.Add(team_number);

            return objlist.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);
            team_number = Convert.ToInt32(obj[count++]);
        }
    }
}
