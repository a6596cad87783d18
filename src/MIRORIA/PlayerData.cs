/*
 * Static store of the logged-in player's state, filled by UpdateFrom overloads as server records
 * arrive. Several properties read straight from the last stored records, so PlayerID, Money and
 * the IsHide checks need those records set first. Tutorial progress, stored in TutorialCount,
 * gates the feature-unlock flags and IsTutorial. Invite codes are made from the player id by a
 * reversible nibble-keyed XOR pass and can be checked for form before decoding.
 */
using UnityEngine;
using ElbeRix.Unity;
using MIRORIA.Net;
using System;

namespace MIRORIA
{
    public class PlayerData
    {
        /// <summary>
        /// Sixteen entries, one for each value of a 4-bit nibble; both invite conversions index it
        /// by nibble.
        /// </summary>
        private static ulong[] InviteKeyTable = new ulong[]
        {
            0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 
            0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000, 0x00000000
        };

        public static int PlayerID { get { return LoginPlayer.PlayerId; } }
        public static string Name { get; private set; }
        public static int Money { get { return PlayerSync.Money; } }
        public static int UnitMax { get { return PlayerSync.UnitMax; } }
        public static int FoodMax { get { return PlayerSync.FoodMax; } }
        public static int FoodItemMax { get { return PlayerSync.FoodItemMax; } }

        public static int PresentCount { get; private set; }
        public static int QuestCount { get; private set; }
        public static int BannerLastUpdateTime { get; private set; }
        /// <summary>
        /// Unlocks follow TutorialCount thresholds: map 1-1 at 17, dock badge at 18, teams after
        /// 18, equipment creation after 19, skill mixing after 22.
        /// </summary>
        public static bool IsUnlockMap1_1 { get { return TutorialCount >= 17; } }
        public static bool IsUnlockDockBadge { get { return TutorialCount >= 18; } }
        public static bool IsUnlockTeam1 { get { return TutorialCount > 18; } }
        public static bool IsUnlockTeam2 { get { return TutorialCount > 18; } }
        public static bool IsUnlockEquipmentCreate { get { return TutorialCount > 19; } }
        public static bool IsUnlockSkillMix { get { return TutorialCount > 22; } }
        // チュートリアル
        public static bool TutorialSkip;            // 演出スキップ
        public static int TutorialCount;            // チュートリアル番号
        public static int QuestCancelCount;
        public static bool IsNews;                  // お知らせ

        public static RocPlayerSync PlayerSync { get; private set; }
        public static RocPlayerAsync PlayerAsync { get; private set; }
        public static RocLoginPlayer LoginPlayer { get; private set; }
        public static RocPlayerNameInfo PlayerNameInfo { get; private set; }
        public static RocLoginBonusInfo LoginBonusInfo { get; private set; }
        public static RocEventLoginBonusInfo EventLoginBonusInfo { get; private set; }

		public static bool IsLmOccurrenceNEffect;

        /// <summary>
        /// Resets only these four fields; server records, counters and tutorial state are kept.
        /// </summary>
        public static void Init()
        {
            Name = string.Empty;
            IsNews = false;
            BannerLastUpdateTime = 0;
			IsLmOccurrenceNEffect = false;
        }

        public static string InviteCode
        {
            get { return PlayerIDToInviteID(PlayerID); }
        }

        public static string PlayerIDToInviteID(int playerId)
        {
            ulong inviteId = (ulong) playerId;

            // For each nibble from lowest to highest, the nibble's current value picks a table
            // entry. That entry, masked so the nibble itself is left unchanged, is XORed into the
            // id, which leaves the selecting nibble readable for decoding.
            for (int i = 0; i <= 7; i++) {
                int shift = i * 4;

                ulong w1 = inviteId >> shift & 0x0F;
                ulong w2 = 0xFFFFFFFF ^ (ulong) (0x0F << shift);

                inviteId ^= (InviteKeyTable[w1] & w2);
            }

            // Lowercase hex, padded to at least 8 digits.
            return inviteId.ToString("x8");
        }

        public static int InviteIDToPlayerID(string InviteId)
        {
            ulong playerId = ulong.Parse(InviteId, System.Globalization.NumberStyles.HexNumber);

            // Undoes the encode steps in reverse order. Each encode step left its own nibble
            // unchanged, so undoing step 7 first reads the same nibble value, and so on down to
            // step 0.
            for (int i = 7; i >= 0; i--) {
                int shift = i * 4;

                ulong w1 = (playerId >> shift) & 0x0F;
                long w2 = 0xFFFFFFFF ^ ((long) 0x0F << (int)(shift));

                playerId ^= (InviteKeyTable[w1] & (ulong) w2);
            }

            // The hex text must already pass IsInviteCodeCheck; ulong.Parse throws on non-hex
            // input.
            return (int) playerId;
        }

        public static bool IsInviteCodeCheck(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;

            // Accepts exactly 8 hex digits in either case, matching the length InviteCode
            // produces.
            if (code.Length != 8)
                return false;

            foreach (char s in code) {
                if (Uri.IsHexDigit(s))
                    continue;
                return false;
            }

            return true;
        }

        /// <summary>チュートリアル中かどうか</summary>
        /// <returns>true = チュートリアル中 / false = チュートリアル外</returns>
        public static bool IsTutorial()
        {
            // Progress below 36 counts as still in the tutorial.
            if (TutorialCount < 36)
                return true;

            return false;
        }

        public static bool IsUpdateBanner()
        {
			// Returns true (refresh needed) when there is no async record, no cached banner list,
			// or the server's banner time differs from the one stored by UpdateBannerTime.
			if (MIRORIA.PlayerData.PlayerAsync == null)
				return true;
			
			RocAdBannerList ro = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocAdBannerList) as RocAdBannerList;
			if (ro == null)
				return true;
			
			if (BannerLastUpdateTime != MIRORIA.PlayerData.PlayerAsync.BannerLastUpdateTime)
				return true;

            return false;
        }

        public static void UpdateBannerTime()
        {
            if (MIRORIA.PlayerData.PlayerAsync == null)
                return;

            // Recording the server time makes IsUpdateBanner false until the server time changes
            // again.
            BannerLastUpdateTime = MIRORIA.PlayerData.PlayerAsync.BannerLastUpdateTime;
        }

        public static void UpdateFrom(RocPlayerSync ro)
        {
            PlayerSync = ro;
            // チュートリアル
            TutorialCount = ro.TutorialCount;
        }

        public static void UpdateFrom(RocPlayerAsync ro)
        {
            PlayerAsync = ro;
            PresentCount = ro.PresentCount;
            // Clamped to 0-99. QuestCount below is capped only at 99, so a negative value passes
            // through.
            if (PresentCount < 0) {
                PresentCount = 0;
            }
            else if (PresentCount > 99) {
                PresentCount = 99;
            }
            QuestCount = (ro.QuestCount > 99) ? 99 : ro.QuestCount;
            // チュートリアル
            QuestCancelCount = ro.QuestCancelCount;
        }

        public static void UpdateFrom(RocPlayerNameList ro)
        {
            // Only entries for the logged-in player are applied, so LoginPlayer must be set first.
            foreach (RocPlayerNameInfo name_ro in ro.PlayerNameList) {
                if (name_ro.PlayerId != PlayerID)
                    continue;
                UpdateFrom(name_ro);
            }
        }

        public static void UpdateFrom(RocPlayerNameInfo ro)
        {
            PlayerNameInfo = ro;
            Name = ro.PlayerName;
        }

        public static void UpdateFrom(RocLoginPlayer ro)
        {
            LoginPlayer = ro;
        }

        public static void UpdateFrom(RocLoginBonusInfo ro)
        {
            LoginBonusInfo = ro;
        }

        public static void UpdateFrom(RocEventLoginBonusInfo ro)
        {
            EventLoginBonusInfo = ro;
        }

        public static void UpdateFrom(RocPresentList ro)
        {
            PresentCount = ro.GetPresentCount();
            // Refreshes the dock screen at once, which needs its shared instance to exist.
            Screen_Dock.SharedInstance.UpdateDisp();
        }

        public static void UpdateFrom(RocTutorialStep ro)
        {
            TutorialCount = ro.TutorialCount;
        }

        public static void UpdateFromName(string name)
        {
            Name = name;
        }

        /// <summary>
        /// True if a beginner or regular bonus number is not -1, or if any event bonus record is
        /// present.
        /// </summary>
        public static bool IsLoginBonus()
        {
            if (LoginBonusInfo != null) {

                if (LoginBonusInfo.BeginnerBonusNo != -1)
                    return true;

                if (LoginBonusInfo.LoginBonusTableNo != -1)
                    return true;
            }

            if (EventLoginBonusInfo != null)
                return true;

            return false;
        }

        /// <summary>
        /// Clearing both records makes IsLoginBonus false until new records arrive.
        /// </summary>
        public static void GainLoginBonus()
        {
            LoginBonusInfo = null;
            EventLoginBonusInfo = null;
        }

        /// <summary>
        /// A zero flag hides the feature; the IsHide checks all need LoginPlayer set.
        /// </summary>
        public static bool IsHideInvite()
        {
            return LoginPlayer.InviteFlag == 0;
        }

        public static bool IsHideSNS()
        {
            return LoginPlayer.SnsFlag == 0;
        }

        public static bool IsHideReview()
        {
            return LoginPlayer.ReviewFlag == 0;
        }

        public static bool IsHideCross()
        {
            return LoginPlayer.CrossPromotionFlag == 0;
        }

        public static bool IsHidePresentCode()
        {
            return LoginPlayer.PresentCodeFlag == 0;
        }
    }
}
