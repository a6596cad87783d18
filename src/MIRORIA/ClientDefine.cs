/*
 * Static settings for the client: keys used for encryption and the keychain, the UUID key,
 * social-network API identifiers, the Android push sender ID, a layer number and tutorial sequence
 * values.
 */
using UnityEngine;
using MIRORIA;

namespace MIRORIA
{
	public class ClientDefine
	{
        public static readonly string TDesKey_Template = "YOUR_TDES_KEY_TEMPLATE"; // iOSのみの暗号化に使用するキー
        public static readonly string DesKey_KeyChain = "YOUR_DES_KEY";
        public static readonly string UuidKey = "YOUR_UUID_KEY";

        //Twitter API関連
        public static readonly string TWITTER_CALLBACK_URL = "http://www.mbga.jp/";

        public static string TWITTER_CONSUMAR_KEY
        {
            get { return "YOUR_TWITTER_CONSUMER_KEY"; } // Consumar key
        }

        public static string TWITTER_CONSUMAR_SECRET
        {
            get { return "YOUR_TWITTER_CONSUMER_SECRET"; } // Consumar secret key
        }

        //Facebook API関連
        public static string FACEBOOK_APP_ID
        {
            get { return "YOUR_FACEBOOK_APP_ID"; } // Facebook App ID
        }

        #region GCM(Android)
        public static string GCM_REGISTER_ID
        {
            get { return "YOUR_GCM_SENDER_ID"; } // Android PNS ID
        }
        #endregion

        /// <summary>
        /// アプリケーションで使用するレイヤ
        /// </summary>
        public enum Layer
        {
            Map = 8,  // マップ
        }

		/// <summary>
		/// All three members share the value 10, so they compare equal and cannot be told apart
		/// once stored or cast as numbers.
		/// </summary>
		public enum TutorialSeq
		{
			SkillMix = 10,
			TeamEdit = 10,
			Scout    = 10,
		}
	}
}
