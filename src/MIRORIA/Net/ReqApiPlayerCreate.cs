/*
 * Defines seven player request types on top of ReqApiBase, each fixing an API name and returning
 * false from both IsSync and IsSecure. Only the create request and the other-player lookup add
 * data, one int each, and both override the four base hooks in the same pattern. IsValid runs the
 * base checks before the field's, ToPostData appends a key=value pair after the base's text, and
 * Pack and Unpack add or read the field after the base's elements. Pack and Unpack must keep
 * matching order, since Unpack reads by position from a shared cursor that the base advances
 * first. The other five use the base validation and serialisation unchanged.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace MIRORIA.Net
{
    /// <summary>
    /// プレイヤー情報を作成するAPIクラス
    /// </summary>
    public class ReqApiPlayerCreate : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerCreate()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                return "player_create";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                // Every request class in these files returns false here, the player variants
                // included.
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// プレイヤータイプ
        /// </summary>
        public int type
        {
            // Auto-property left at 0 until a caller sets it; IsValid, ToPostData and Pack all
            // read whatever value it holds at call time.
            get;
            set;
        }

        /// <summary>
        /// 入力データチェック
        /// </summary>
        /// <returns>True  = 正常</returns>
        public override bool IsValid()
        {
            // Base checks run first and return early, so after a base failure the type check never
            // runs.
            if (!base.IsValid())
            {
                return false;
            }

            // The bounds passed are int.MinValue and int.MaxValue, the whole int range, so no
            // value of type falls outside them.
            if (!IsValid_int(
                this.type,
                true,
                int.MinValue,
                int.MaxValue))
            {
                return false;
            }

            return true;
        } // IsValid()

        /// <summary>
        /// ネットワーク通信文字列を取得
        /// </summary>
        public override string ToPostData()
        {
            // Worked case: with type 3 and no base text the result is "type=3"; if the base
            // returned "a=1" it becomes "a=1&type=3".
            StringBuilder sb = new System.Text.StringBuilder();

            // 親のデータを取得
            sb.Append(base.ToPostData());

            // 親のデータが存在する場合はセパレータを追加
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            sb.Append("type=" + this.type);

            return sb.ToString();
        } // ToPostData()

        /// <summary>
        /// ByteArrayにデータを積める
        /// </summary>
        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            // Base elements go first because Unpack calls base.Unpack before reading type, so the
            // field must sit right after them.
            objList.AddRange(base.Pack());

            // Stored boxed as int; Unpack converts it back with Convert.ToInt32 rather than a
            // cast, so another numeric type at this position would also be accepted if it fits in
            // an int.
            objList.Add(this.type);

            return objList.ToArray();
        }// Pack()

        /// <summary>
        /// ByteArrayからデータを取り出す
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            base.Unpack(obj, ref count);

            // Reads one element and post-increments count, leaving the cursor on the next element
            // for anything that reads after this class. Convert.ToInt32 turns a null element into
            // 0 and throws OverflowException for numbers beyond int range, and an index past the
            // array end throws IndexOutOfRangeException.
            this.type = Convert.ToInt32(obj[count++]);
        }// Unpack()
    }

    /// <summary>
    /// プレイヤー情報取得(非同期)(使用禁止)のAPIクラス
    /// </summary>
    public class ReqApiPlayerGetAsync : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerGetAsync()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                // This type adds no field and no override beyond the name and the two flags, so
                // its post data, checks and packing all come from ReqApiBase.
                return "player_get_async";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// プレイヤー情報取得(非同期)のAPIクラス
    /// </summary>
    public class ReqApiPlayerGetInfoAsync : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerGetInfoAsync()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                return "player_get_info_async";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 他プレイヤーの情報取得のAPIクラス
    /// </summary>
    public class ReqApiPlayerGetInfoOther : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerGetInfoOther()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                return "player_get_info_other";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 取得対象プレイヤID
        /// </summary>
        public int target_player_id
        {
            // Left at 0 unless set; the full-int-range bounds in IsValid do not exclude 0 or any
            // other int.
            get;
            set;
        }

        /// <summary>
        /// 入力データチェック
        /// </summary>
        /// <returns>True  = 正常</returns>
        public override bool IsValid()
        {
            if (!base.IsValid())
            {
                return false;
            }

            if (!IsValid_int(
                this.target_player_id,
                true,
                int.MinValue,
                int.MaxValue))
            {
                return false;
            }

            return true;
        } // IsValid()

        /// <summary>
        /// ネットワーク通信文字列を取得
        /// </summary>
        public override string ToPostData()
        {
            // Example: target_player_id 42 with no base text gives "target_player_id=42"; base
            // text, when present, comes before it.
            StringBuilder sb = new System.Text.StringBuilder();

            // 親のデータを取得
            sb.Append(base.ToPostData());

            // 親のデータが存在する場合はセパレータを追加
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            sb.Append("target_player_id=" + this.target_player_id);

            return sb.ToString();
        } // ToPostData()

        /// <summary>
        /// ByteArrayにデータを積める
        /// </summary>
        public override object[] Pack()
        {
            List<object> objList = new List<object>();

            objList.AddRange(base.Pack());

            objList.Add(this.target_player_id);

            return objList.ToArray();
        }// Pack()

        /// <summary>
        /// ByteArrayからデータを取り出す
        /// </summary>
        public override void Unpack(object[] obj, ref int count)
        {
            // Must run before the field read so that count has already moved past every base
            // element.
            base.Unpack(obj, ref count);

            // Same positional read as the create request: one element, then count moves on by one.
            this.target_player_id = Convert.ToInt32(obj[count++]);
        }// Unpack()
    }

    /// <summary>
    /// プレイヤー情報取得(同期)のAPIクラス
    /// </summary>
    public class ReqApiPlayerGetInfoSync : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerGetInfoSync()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                return "player_get_info_sync";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// プレイヤー情報取得(同期)(使用禁止)のAPIクラス
    /// </summary>
    public class ReqApiPlayerGetSync : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerGetSync()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                // No data of its own; only the name sets it apart from the other base-only player
                // requests.
                return "player_get_sync";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// プレイヤーシステム情報取得のAPIクラス
    /// </summary>
    public class ReqApiPlayerSystemGetInfo : ReqApiBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ReqApiPlayerSystemGetInfo()
        {
        }

        /// <summary>
        /// API名
        /// </summary>
        public override string ApiName
        {
            get
            {
                // No fields are declared here; the request is defined by this name together with
                // the base class's data.
                return "player_system_get_info";
            }
        }

        /// <summary>
        /// 同期／非同期
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 暗号／平文
        /// </summary>
        public override bool IsSecure
        {
            get
            {
                return false;
            }
        }
    }
}
