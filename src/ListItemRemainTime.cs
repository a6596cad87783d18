/*
 * Holds one window as seconds since midnight and shows it as two-digit hours and minutes through a
 * localized format.
 */
using UnityEngine;

public class ListItemRemainTime : MonoBehaviour
{
	public UISysFontLabel labelTime;
	public GameObject goPop;

	public int OpenTime { get; private set; }
	public int CloseTime { get; private set; }

	public void Init(int _openTime, int _closeTime)
	{
		OpenTime = _openTime;
		CloseTime = _closeTime;

		// 37800 seconds gives hour 10 and minute 30.
		int openhour = OpenTime / 60 / 60;
		int openminute = (OpenTime / 60) % 60;
		int closehour = CloseTime / 60 / 60;
		int closeminute = (CloseTime / 60) % 60;

		labelTime.Text = string.Format(Localization.Localize("MYPAGE_009"),
			openhour.ToString("d2"), openminute.ToString("d2"), closehour.ToString("d2"), closeminute.ToString("d2"));
	}
}
