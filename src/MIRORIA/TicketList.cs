/*
 * Tracks the player's tickets from server records, pairing each with its row in the ticket
 * template list. TicketList holds only tickets the server has reported. Asking for any other ID
 * yields a fresh placeholder with Index -1 and Count 0. UpdateFrom relies on that -1 to decide
 * between adding a new entry and updating the stored one in place.
 */
using MIRORIA.Net;
using System;
using System.Collections.Generic;

namespace MIRORIA
{
    /// <summary>
    /// チケットデータ
    /// </summary>
    public class TicketData
    {
        // サーバ受信データ
        private RocTicketInfo m_ro;
        // チケットテンプレート情報
        private Tm_ticket_info_list m_ticketInfo;

        /// <summary>
        /// 情報をもたないコンストラクタ
        /// 0個扱いのチケット。
        /// </summary>
        public TicketData(int id)
        {
            // デフォルト値
            ID = id;
            // Index -1 is what TicketList.UpdateFrom reads as not yet held.
            Index = -1;
            Count = 0;

            Init();
        }

        /// <summary>
        /// サーバ情報からのコンストラクタ
        /// </summary>
        public TicketData(RocTicketInfo ro)
        {
            UpdateFrom(ro);
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// ID管理indexID
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 所持数
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        /// 所持数上限
        /// </summary>
        public int CountMax
        {
            // Needs a template row for ID; when Init found none, m_ticketInfo is null and this
            // getter throws.
            get { return m_ticketInfo.ticket_count_max; }
        }

        /// <summary>
        /// サーバデータを元にチケットデータを更新します。
        /// </summary>
        public void UpdateFrom(RocTicketInfo ro)
        {
            // 参照更新
            m_ro = ro;

            // チケット系情報を更新
            ID = m_ro.TicketId;
            Index = m_ro.TicketIndex;
            Count = m_ro.TicketCount;

            // Must follow the ID update, since the template search matches on ID.
            Init();
        }

        // 共通初期化
        private void Init()
        {
            // テンプレートマスタ情報取得
            var itemList = MIRORIAApp.ItemTemplateManager.Get<Tm_ticket_info>().items;
            // チケットIDから情報を検索
            m_ticketInfo = Array.Find<Tm_ticket_info_list>(
                itemList, p => p.ticket_id == ID);
        }
    }


    /// <summary>
    /// チケットデータリスト
    /// </summary>
    public class TicketList
    {
        /// <summary>
        /// チケットリスト
        /// </summary>
        public static List<TicketData> List { private set; get; }


        // 静的コンストラクタ
        static TicketList()
        {
            // Runs Init so List is usable without an explicit call; calling Init later discards
            // every stored ticket.
            Init();
        }

        // 初期化
        public static void Init()
        {
            List = new List<TicketData>();
        }

        /// <summary>
        /// サーバ情報を元にデータを更新します
        /// </summary>
        public static void UpdateFrom(RocTicketList ro)
        {
            UpdateFrom(ro.TicketList);
        }

        /// <summary>
        /// チケットリストを更新します
        /// </summary>
        public static void UpdateFrom(RocTicketInfo[] roList)
        {
            foreach (var ro in roList)
            {
                UpdateFrom(ro);
            }
        }

        /// <summary>
        /// チケットリストを更新します
        /// </summary>
        public static void UpdateFrom(RocTicketInfo ro)
        {
            // すでに知っているか？
            var ticketData = GetDataFromID(ro.TicketId);
            // A placeholder is not in List, so a new entry is added; a known ticket is refreshed
            // in place, so references held elsewhere stay current.
            if (ticketData.Index == -1)
            {
                List.Add(new TicketData(ro));
            }
            else
            {
                // チケット情報更新
                ticketData.UpdateFrom(ro);
            }
        }

        /// <summary>
        /// チケットIDから情報を返します
        /// </summary>
        public static TicketData GetDataFromID(int id)
        {
            // 持ってない場合は所持数0扱いのダミーデータを返す
            var source = List.Find(i => i.ID == id);
            // The placeholder is created anew on each call and never added to List.
            if (source == null)
                return new TicketData(id);
            else
                return source;
        }

    }
}
