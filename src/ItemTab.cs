using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tab bar for the item, event and picture-book lists. Each AddTab clones the bar's Tab row; the
/// shown tab's button is disabled, as on the forest shop tabs. Tab ids are the callers' own
/// (ItemServerData.ItemCategory values on the item list).
/// </summary>
public class ItemTab : MonoBehaviour
{
	private Action<int> m_didSelect;
	private Dictionary<int, GameObject> m_tabs = new Dictionary<int, GameObject>();
	private Dictionary<GameObject, int> m_ids = new Dictionary<GameObject, int>();

	void OnDestroy()
	{
		m_didSelect = null;
	}

	/// <summary>
	/// didSelect gets the id of the tab the player taps.
	/// </summary>
	public void Init(Action<int> didSelect)
	{
		m_didSelect = didSelect;
		transform.Find("Tab").gameObject.SetActive(false);
	}

	public void AddTab(int id, string label)
	{
		GameObject tab = MCUIManager.CreateChild(gameObject, transform.Find("Tab").gameObject);
		tab.name = "Tab" + id;
		tab.SetActive(true);
		tab.transform.Find("Label").GetComponent<UISysFontLabel>().Text = label;
		tab.transform.Find("Number").gameObject.SetActive(false);

		UIButtonMessage button = tab.GetComponent<UIButtonMessage>();
		button.target = gameObject;
		button.functionName = "DidTapTab";

		m_tabs[id] = tab;
		m_ids[tab] = id;
	}

	/// <summary>
	/// Shows which tab is selected; it does not call the select callback.
	/// </summary>
	public void UpdateDisp(int id)
	{
		foreach (KeyValuePair<int, GameObject> tab in m_tabs)
		{
			tab.Value.GetComponent<UIButton>().isEnabled = (tab.Key != id);
		}
	}

	/// <summary>
	/// Number badge on a tab, e.g. rewards waiting to be claimed; 0 hides it.
	/// </summary>
	public void UpdateNumber(int id, int number)
	{
		GameObject badge = m_tabs[id].transform.Find("Number").gameObject;
		badge.SetActive(number > 0);
		badge.GetComponent<UILabel>().text = number.ToString();
	}

	private void DidTapTab(GameObject tab)
	{
		int id = m_ids[tab];
		UpdateDisp(id);
		if (m_didSelect != null) {
			m_didSelect(id);
		}
	}
}
