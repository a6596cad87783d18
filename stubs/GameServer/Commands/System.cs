// Game-server stand-in: the system calls (version, clock, close time, news, banners, device token).
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class SystemCommands
	{
		/// <summary>
		/// The version answer: every host is this server, and the set versions it serves.
		/// </summary>
		[Api("system_get_version")]
		static void GetVersion(Request q, Reply r)
		{
			q.Str("open_id");
			Versions v = q.Server.Versions;
			string url = q.Server.BaseUrl;
			r.Add("RocVersion", new { HostApi = url, HostCdn = url, PioneerApi = url, IosStoreUrl = url + "/site/webview/store.php", AndroidStoreUrl = url + "/site/webview/store.php",
				ParamOther = v.ParamOther, ParamUnit = v.ParamUnit, ParamGacha = v.ParamGacha, AbundleUnit = v.AbundleUnit, AbundleLog = v.AbundleLog,
				AbundleMap = v.AbundleMap, AbundleIcon = v.AbundleIcon, ImgAdbanner = v.ImgAdbanner, Localize = v.Localize });
		}

		[Api("system_get_server_time")]
		static void GetServerTime(Request q, Reply r)
		{
			r.Add("RocServerTime", new { ServerTime = q.State.Now });
		}

		/// <summary>
		/// Payment and the application are never closed (0: no close time).
		/// </summary>
		[Api("system_get_close_time")]
		static void GetCloseTime(Request q, Reply r)
		{
			r.Add("RocCloseTimeInfo", new { PaymentCloseTime = 0, ApplicationCloseTime = 0 });
		}

		/// <summary>
		/// The news ticker (OfTheWeek is the mask the client ANDs with the day of the week).
		/// </summary>
		[Api("stream_news_get_list")]
		static void StreamNews(Request q, Reply r)
		{
			Player p = q.Me;
			var news = new System.Collections.Generic.List<Rec> {
				Rec.Of("RocStreamNewsInfo", new { StreamNewsId = 1, ViewPriority = 1, OfTheWeek = 0x7F, Message = "Welcome to the village, " + (p.Name.Length > 0 ? p.Name : "traveller") + "!" }),
				Rec.Of("RocStreamNewsInfo", new { StreamNewsId = 2, ViewPriority = 2, OfTheWeek = 0x7F, Message = "The Island Festival is on: explore the Festival Isle for points." }),
			};
			r.Add("RocStreamNewsList", new { StreamNewsList = news });
		}

		/// <summary>
		/// Banners of every category (0 my page, 1 unit shop, 2 item shop, 3 notices, 4 option); the
		/// action id says where a tap goes (1 web page, 3 gacha, 4 shop, 5 option, 7 invite).
		/// </summary>
		[Api("ad_banner_get_list")]
		static void AdBanners(Request q, Reply r)
		{
			q.SignedIn();
			string url = q.Server.BaseUrl + "/site/webview/";
			var list = new System.Collections.Generic.List<Rec>();
			int id = 1;
			for (int category = 0; category <= 4; category++) {
				list.Add(Rec.Of("RocAdBannerInfo", new { AdBannerId = id++, ViewPriority = 1, Category = category, ActionId = 3, Url = "", BannerUrl = "banner_gacha.png" }));
				list.Add(Rec.Of("RocAdBannerInfo", new { AdBannerId = id++, ViewPriority = 2, Category = category, ActionId = 1, Url = url + "index.php", BannerUrl = "banner_news.png" }));
			}
			r.Add("RocAdBannerList", new { AdBannerList = list });
		}

		[Api("push_notification_update_device_token")]
		static void DeviceToken(Request q, Reply r)
		{
			q.SignedIn();
			q.Str("device_token");
		}

		/// <summary>
		/// No offer wall here: nothing was earned.
		/// </summary>
		[Api("offerwall_reward_event")]
		static void OfferwallReward(Request q, Reply r)
		{
			q.SignedIn();
		}
	}
}
