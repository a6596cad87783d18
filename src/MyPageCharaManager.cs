/*
 * Spawns village characters, tracks them, and drives their controllers from this component's
 * Update. Init needs the VillageController for path lookups. It destroys existing characters and
 * spawns 16 new ones from at most three randomly chosen looks IDs. Each new character starts on a
 * path no other character occupies or targets, and falls back to any path. Each controller's
 * OnDestroy hook is wired to CharaDestroy, which drops it and its model by model number.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyPageCharaManager : MonoBehaviour
{
	public GameObject characterPrefab;
	List<MIRORIA.MyPage.CharaController> charas;
	List<MIRORIA.MyPage.CharaModel> charaModels;
	int currentModelNo;
	VillageController villageController;

	readonly int kMaxCharaNum = 16;

	public int CharaCount
	{
		get { return charas.Count; }
	}

	void Awake()
	{
		charas = new List<MIRORIA.MyPage.CharaController>();
		charaModels = new List<MIRORIA.MyPage.CharaModel>();
		currentModelNo = 0;
	}

	void Update()
	{
		foreach (var c in charas)
		{
			c.Update();
		}
	}

	void OnDestroy()
	{
		if (charas != null)
		{
			charas.Clear();
			charas = null;
		}
		if (charaModels != null)
		{
			charaModels.Clear();
			charaModels = null;
		}
	}

	public void Init(VillageController vc)
	{
		villageController = vc;
		DestroyCharaAll();
		MakeCharaAll();
	}

	public PathData GetPath(int index)
	{
		return villageController.Path.GetPath(index);
	}

	/// <summary>
	/// Model numbers start at 0, so the default of -1 excludes no character; a character passes its
	/// own number to ignore itself.
	/// </summary>
	public bool IsFreePath(int pathIndex, int ignoreModelNo = -1)
	{
		foreach (var c in charas)
		{
			if (c.ModelNo == ignoreModelNo)
				continue;
			if (c.CurrentPath != null && c.CurrentPath.index == pathIndex)
				return false;
			if (c.TargetPath != null && c.TargetPath.index == pathIndex)
				return false;
		}
		return true;
	}

	public PathData GetFreePath()
	{
		List<PathData> pathes = new List<PathData>();
		var path = villageController.Path;
		foreach (var p in path.Pathes)
		{
			if (!IsFreePath(p.index))
				continue;
			pathes.Add(p);
		}
		if (pathes.Count <= 0)
			return null;
		return pathes[Random.Range(0, pathes.Count)];
	}

	public PathData GetRandomPath()
	{
		List<PathData> pathes = villageController.Path.Pathes;
		return pathes[Random.Range(0, pathes.Count)];
	}

	void DestroyCharaAll()
	{
		// Iterates a copy so that removals made through the CharaDestroy hook cannot change the
		// list being enumerated.
		foreach (var c in charas.ToArray())
		{
			c.Destroy();
		}
		charas.Clear();
		charaModels.Clear();
	}

	void MakeCharaAll()
	{
		List<int> looksIdList = new List<int>();
		List<int> charaList = new List<int>();

		// ギャラリー持ち
		foreach (var looks in MIRORIA.UnitList.List)
		{
			var p = looks;
			// Find yields 0 when nothing matches, so a nonzero result means the ID was already
			// added.
			if (looksIdList.Find(looksID => looksID == p.ID) != 0)
				continue;
			looksIdList.Add(p.ID);
		}
		if (looksIdList.Count <= 0)
		{
			charaList.Add(1114112);
		}
		else
		{
			// Removing each pick keeps the up to three looks distinct.
			while (looksIdList.Count > 0 && charaList.Count < 3)
			{
				int i = Random.Range(0, looksIdList.Count);
				charaList.Add(looksIdList[i]);
				looksIdList.RemoveAt(i);
			}
		}

		for (int index = 0; index < kMaxCharaNum; index++)
		{
			// Each of the 16 characters takes one of the chosen looks, and depth i + 1 gives
			// characters sharing a look the same depth, from 1 to 3.
			var i = UnityEngine.Random.Range(0, charaList.Count);
			MakeChara(charaList[i], MIRORIA.MyPage.CharaType.Gab, i + 1);
		}
	}

	public void MakeChara(int looksId, MIRORIA.MyPage.CharaType type, int depth = 0)
	{
		var chara = MCUIManager.CreateChildWithComponent<CharaView>(this.gameObject, characterPrefab);
		// currentModelNo is never reset, so model numbers stay unique across repeated Init calls.
		var model = new MIRORIA.MyPage.CharaModel(currentModelNo++, type);
		var character = new MIRORIA.MyPage.CharaController();
		character.Init(model, chara, this, depth);
		character.LoadAtlas(looksId);
		character.OnDestroy = new System.Action<MIRORIA.MyPage.CharaController>(CharaDestroy);

		// This runs before charas.Add, so the new character does not block its own path.
		var path = GetFreePath();
		if (path == null)
			path = GetRandomPath();
		character.SetPos(path);

		charas.Add(character);
		charaModels.Add(model);
	}

	public void Debug_DestroyLast()
	{
		if (charas.Count > 0)
		{
			var t = charas[charas.Count - 1];
			// Removal from charas is left to the CharaDestroy hook wired in MakeChara.
			t.Destroy();
		}
	}

	void CharaDestroy(MIRORIA.MyPage.CharaController ctl)
	{
		var no = ctl.ModelNo;
		var c = charas.Find(p => p.ModelNo == no);
		if (c != null)
			charas.Remove(c);
		var m = charaModels.Find(p => p.Number == no);
		if (m != null)
			charaModels.Remove(m);
	}
}
