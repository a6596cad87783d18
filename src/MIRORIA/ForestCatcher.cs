/*
 * Collects forest unit indexes and sends them as one comma-joined request, then passes the
 * server's RocForestUnitGet result to FinishedRequest. Req does nothing during a tutorial forest
 * stop, while a request is in flight, when no indexes are queued, or until the server clock passes
 * nextReqTime. Queued indexes are cleared as soon as a request is sent, so any added while it runs
 * go into the next batch.
 */
using System;
using System.Collections.Generic;
using MIRORIA.Net;
using ElbeRix.Unity;

namespace MIRORIA
{
    public class ForestCatcher
    {
        public Action<RocForestUnitGet> FinishedRequest;
        List<string> forestUnitIndecies = new List<string>();
        /// <summary>
        /// Server time before which Req will not send; each response sets it to the current server
        /// time plus 2.
        /// </summary>
        ulong nextReqTime = 0;

        /// <summary>
        /// Indexが溜まっている数で保持しているidx数
        /// </summary>
        public int StackCount
        {
            get
            {
                return forestUnitIndecies.Count;
            }
        }

        public bool IsRequesting
        {
            get; private set;
        }

        /// <summary>
        /// 保持しているIndexを登録
        /// </summary>
        public void Add(int index)
        {
            forestUnitIndecies.Add(index.ToString());
        }
        /// <summary>
        /// データ初期化
        /// </summary>
        public void Reset()
        {
            forestUnitIndecies.Clear();
        }
        /// <summary>
        /// Forest里で出現するユニットをリクエストする
        /// </summary>
        public void Req()
        {
            // Tutorial なら出現したいforestindexのみ（使用アイテム消費が２回になるので）
            if (TutorialController.IsPlayingTutorial && TutorialController.IsForestRequestStop) return;

            // すでに処理中ならリターン
            if (IsRequesting) return;

            if (forestUnitIndecies.Count <= 0) return;

            // The server time must strictly exceed nextReqTime: with nextReqTime 1002, a call at
            // 1002 returns and one at 1003 sends.
            if (nextReqTime >= MCSystem.GetUnixServerTime()) return;

            IsRequesting = true;

            var req = Net.NetCommand.REQ_API_FOREST_UNIT_GET.ToRequest() as Net.ReqApiForestUnitGet;
            req.IsDisplayLoading = false;

            // Indexes 3, 7 and 12 become the string 3,7,12.
            req.forest_unit_index = string.Join(",",forestUnitIndecies.ToArray());

            req.Connect((response) =>
            {
                // The wait time and the in-flight flag are updated before the error check, so they
                // also apply after failures.
                nextReqTime = MCSystem.GetUnixServerTime() + 2;
                IsRequesting = false;

                if (response.IsError)
                {
                    return;
                }

                if (response.Result.ContainsKey(ServerClassCode.RocForestUnitGet) && FinishedRequest != null)
                {
                    FinishedRequest(response.Result[ServerClassCode.RocForestUnitGet] as RocForestUnitGet);
                }
            });
            // Runs right after Connect is called, not in the callback; on error the sent indexes
            // are not queued again.
            forestUnitIndecies.Clear();
        }
    }
}
