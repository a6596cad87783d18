	/*
	 * Owns every locally saved settings object and reads or writes them all together as one
	 * encrypted MessagePack file in the caches directory. Each object packs itself into an object
	 * array, and serializeData fixes the order in which those arrays sit in the file's top-level
	 * list. Reading hands the i-th stored entry to the i-th object, so each object's position is
	 * part of the file format. When no file exists yet, ReadFromFile writes the defaults instead
	 * of reading.
	 */
	using System.Collections.Generic;
	using System.IO;
	using System;

	using MIRORIA;

	using MIRORIA.Net;

	using MsgPack;

	using ElbeRix.Unity;
	using ElbeRix.Unity.IO;

	namespace MIRORIA.Net {
		public class LocalData {
			public OptionData		OptionData{private set; get;}
			public FirstTimeExpData	FirstTimeExpData{private set; get;}
			public BadgeData PictureBookBadgeData{ private set; get;}
			public MypageTeamTab MypageTeamTabData{ private set; get; }
			public MapSelect MapSelectData{ private set; get; }
			public SNSData SNSData{private set; get;}
			public Landmark LandmarkData{private set; get;}
			public ConfigData ConfigData{private set; get;}
			public BadgeData GachaBadgeData{private set; get;}
			public BadgeData ShopBadgeData{private set; get;}
			public BadgeData RecipeBadgeData{private set; get;}
			public BadgeData SubSlateBadgeData{private set; get;}
			public CustomEventData CustomEventData{ private set; get;}
			public StoryPlayFlag StoryPlayFlagData{private set; get;}	
			public BadgeData  ForestNewBadgeData {private set; get;}
			public ForestSaveData ForestData{private set; get;}
			public CloseTimeData CloseTimeData{private set; get;}

			private IMsgPackSerializable[]		serializeData;

			// ---------------------------------
			public LocalData() {
				OptionData = new OptionData();
				FirstTimeExpData = new FirstTimeExpData();
				PictureBookBadgeData = new BadgeData ();
				MypageTeamTabData = new MypageTeamTab ();
				MapSelectData = new MapSelect ();
				SNSData = new SNSData ();
				LandmarkData = new Landmark ();
				ConfigData = new ConfigData ();
				GachaBadgeData = new BadgeData ();
				ShopBadgeData = new BadgeData ();
				RecipeBadgeData = new BadgeData ();
				SubSlateBadgeData = new BadgeData ();
				CustomEventData = new CustomEventData ();
				StoryPlayFlagData = new StoryPlayFlag ();
				ForestNewBadgeData = new BadgeData ();
				ForestData = new ForestSaveData();
				CloseTimeData = new CloseTimeData();

				// This order is the file layout. A new object has to go at the end, because moving
				// an existing one would hand it another object's saved data.
				serializeData = new IMsgPackSerializable[] 
				{
					OptionData,
					FirstTimeExpData,
					PictureBookBadgeData,
					MypageTeamTabData,
					MapSelectData,
					SNSData,
					LandmarkData,
					ConfigData,
					GachaBadgeData,
					ShopBadgeData,
					RecipeBadgeData,
					SubSlateBadgeData,
					CustomEventData,
					StoryPlayFlagData,
					ForestNewBadgeData,
					ForestData,
					CloseTimeData,
				};
			}

			public string GetLocalDataDirectory()
			{
				// The directory and file names are MD5 hashes of fixed strings, so the path is the
				// same on every run.
				return (MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("localdata"));
			}

			public string GetLocalDataPath()
			{
				return GetLocalDataDirectory() + "/" + MD5.ComputeHash ("savedata");
			}

			/// <summary>
			/// Creates the directory if needed and writes the current defaults when no file exists;
			/// otherwise it loads the file.
			/// </summary>
			public void ReadFromFile()
			{
				// ファイルがない場合
				if (!Directory.Exists (GetLocalDataDirectory())) {
					// はじめての起動なので、初期の値を保存しておく
					Directory.CreateDirectory(GetLocalDataDirectory());
					// 格納する
					WriteToFile ();
				} else if (!File.Exists(GetLocalDataPath())) {
					// はじめての起動なので、初期の値を保存しておく
					WriteToFile ();
				} else {
					ReadFromFileEx ();
				}
			}

			private void ReadFromFileEx()
			{
				byte[]	data = MCEncryptHelper.ReadFromFile("YOUR_LOCAL_DATA_ENCRYPTION_KEY", GetLocalDataPath());
				object[] list = Unpack(data);

				for (int i = 0; i < list.Length; i++) {
					// A file with more entries than there are objects has its extra entries
					// ignored; a file with fewer leaves the remaining objects at their defaults.
					if ( i >= serializeData.Length ) {
						// 配列が小さすぎるのでループ終了
						break;
					}
					// Each object receives its entry as an object array, or null when the entry is
					// not an array.
					serializeData [i].Unpack (list [i] as object[]);
				}
			}

			/// ファイルへの出力
			public void WriteToFile()
			{
				/// messagepack形式にエンコードしてから書き込む

				List<object>	list = new List<object>();

				for (int i = 0; i < serializeData.Length; i++) {
					list.Add( serializeData[i].Pack() );
				}

				// Packing and writing sit inside a try whose catch discards every exception, so a
				// failed save gives the caller no sign.
				try {
					byte[]	data = new BoxingPacker().Pack(list.ToArray());

					MCEncryptHelper.WriteToFile(data, "YOUR_LOCAL_DATA_ENCRYPTION_KEY", GetLocalDataPath());

				} catch (System.Exception) {
				}
			}

			// ファイルから読み込む
			public object[] Unpack(byte[] data )
			{
				BoxingPacker	packer = new BoxingPacker(); 
				// The top-level value must be an array; anything else makes the cast throw.
				object[]	mpList = (object[])packer.Unpack(data);

				return (mpList);
			}
		}
	}
