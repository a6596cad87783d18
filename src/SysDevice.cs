/*
 * Static device queries that call static methods of an Android Java class. The class handle is
 * created on first use and cached.
 */
using System.IO;
using UnityEngine;

public class SysDevice
{
	private static AndroidJavaClass _jcSysDevice;

	private static AndroidJavaClass SysDeviceJavaClass
	{
		get
		{
			if (_jcSysDevice == null)
			{
				_jcSysDevice = new AndroidJavaClass("jp.co.nc.sysdevice.SysDevice");
			}
			return _jcSysDevice;
		}
	}

	/// <summary>
	/// 指定したURLがこの端末で開けるかチェックする
	/// </summary>
	public static bool CanOpenURL(string url)
	{
        return SysDeviceJavaClass.CallStatic<bool>("CanOpenURL", new object[] { url });
    }

	/// <summary>
	/// 指定したパスの空き容量を返す
	/// </summary>
	public static long GetFreeSize(string path)
	{
		// A path that does not exist yields 0 without calling into Java, which is the same value
		// as a full disk.
		if (!Directory.Exists(path))
		{
			return 0;
		}

		return SysDeviceJavaClass.CallStatic<long>("GetFreeSize", new object[] { path });
	}

	/// <summary>
	/// アプリケーションのバンドル識別子を返す
	/// </summary>
	public static string GetBundleIdentifier()
	{
		// On Android the package name is what this method returns as the bundle identifier.
		return SysDeviceJavaClass.CallStatic<string>("GetPackageName");
	}
}
