using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x0200196F RID: 6511
public class YeZhuSolutionPanel : UIBase
{
	// Token: 0x1700281F RID: 10271
	// (get) Token: 0x0600BAB4 RID: 47796 RVA: 0x007F34A8 File Offset: 0x007F16A8
	// (set) Token: 0x0600BAB5 RID: 47797 RVA: 0x007F34B0 File Offset: 0x007F16B0
	private ClientsResponseData clientData { get; set; }

	// Token: 0x17002820 RID: 10272
	// (get) Token: 0x0600BAB6 RID: 47798 RVA: 0x007F34B9 File Offset: 0x007F16B9
	// (set) Token: 0x0600BAB7 RID: 47799 RVA: 0x007F34C1 File Offset: 0x007F16C1
	private HouseLayoutSolutionDto dto { get; set; }

	// Token: 0x0600BAB8 RID: 47800 RVA: 0x007F34CC File Offset: 0x007F16CC
	public override void Init()
	{
		// Registered once in Init; Open may run many times without adding listeners again.
		this.cancleBtn.onClick.AddListener(delegate()
		{
			this.Close();
		});
		// Filling the lists here first means the province and city captions hold a valid key
		// before any change event fires.
		this.RefreshProvinceAndCity();
		this.province.onValueChanged.AddListener(delegate(int a)
		{
			this.RefreshProvinceAndCity();
		});
		this.city.onValueChanged.AddListener(delegate(int a)
		{
			this.RefreshProvinceAndCity();
		});
		this.saveBtn.onClick.AddListener(new UnityAction(this.SaveClickHandle));
		// Style options come from RoomStyleAndType, so the local style list never reaches the
		// dropdown.
		this.houseStyle.ClearOptions();
		this.houseStyle.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
		this.houseBuild.ClearOptions();
		this.houseBuild.AddOptions(this._houseBuild);
		// Inactive toggles are included, so the array always covers every toggle, whether hidden
		// or shown.
		this.toggles = this.togglesParent.GetComponentsInChildren<Toggle>(true);
		// Prebuilds five pooled thumbnails; Open grows the pool only when a design has more
		// textures.
		this.CreateImage(5);
	}

	// Token: 0x0600BAB9 RID: 47801 RVA: 0x007F35EF File Offset: 0x007F17EF
	private void CallBack(ClientsResponseData data)
	{
		this.clientData = data;
		this.saveCurClientDataJson();
	}

	// Token: 0x0600BABA RID: 47802 RVA: 0x007F35FE File Offset: 0x007F17FE
	private void saveCurClientDataJson()
	{
		this.clientData.CustomerID = ZFTools.GetCustomerID();
		ZFTools.SetCurSelectClientDataJsonStr(this.clientData);
	}

	// Token: 0x0600BABB RID: 47803 RVA: 0x007F3618 File Offset: 0x007F1818
	public override void Open(string str)
	{
		base.Open(str);
		// The DTO is replaced on every Open, while the client record is read again from ZFTools
		// further down.
		this.dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
		for (int i = 0; i < this.toggles.Length; i++)
		{
			// Hides only the toggle whose index equals the current range type and shows every
			// other one.
			if (i != PCController.CurrentRangeType)
			{
				this.toggles[i].gameObject.SetActive(true);
			}
			else
			{
				this.toggles[i].gameObject.SetActive(false);
			}
		}
		if (string.IsNullOrEmpty(this.dto.name))
		{
			this.effectInput.text = ShareMethods.GetHouseLayoutSolutionDefName();
		}
		else
		{
			this.effectInput.text = this.dto.name;
		}
		if (this.dto.houseSolutionArea != null)
		{
			this.villageName.text = this.dto.houseSolutionArea.CommunityName;
			// Setting captionText changes only the shown label, not the dropdown value, so these
			// lines fire no onValueChanged and trigger no refresh.
			this.province.captionText.text = this.dto.houseSolutionArea.Province;
			this.city.captionText.text = this.dto.houseSolutionArea.City;
			this.country.captionText.text = this.dto.houseSolutionArea.County;
			this.houseBuild.captionText.text = this.dto.houseSolutionArea.HouseType;
		}
		this.clientData = ZFTools.GetCurSelectClientDataJsonStr();
		// With no selected client, a new record with a fresh GUID is made so the save always has a
		// client to attach to.
		if (this.clientData == null)
		{
			this.clientData = new ClientsResponseData();
			this.clientData.GUID = Guid.NewGuid().ToString();
		}
		// CreateImage returns false when imagePrefab is missing; then no thumbnails are shown and
		// no handlers are attached.
		if (this.CreateImage(this.dto.solutionTextures.Count))
		{
			for (int j = 0; j < this.dto.solutionTextures.Count; j++)
			{
				this._imagePool[j].item.SetActive(true);
				if (this.dto.solutionTextures[j].isMainPhoto)
				{
					this._imagePool[j].mask.SetActive(true);
				}
				else
				{
					this._imagePool[j].mask.SetActive(false);
				}
				this._imagePool[j].guid = this.dto.solutionTextures[j].gUID;
				// Each image loads in its own coroutine, so thumbnails may appear in any order.
				base.StartCoroutine(this.LoadSprite(this.dto.solutionTextures[j].SmallImageUrl, this._imagePool[j].image));
				EventTriggerListener.Get(this._imagePool[j].item).onClick = new EventTriggerListener.VoidDelegate(this.ClickCallBack);
			}
		}
	}

	// Token: 0x0600BABC RID: 47804 RVA: 0x007F3874 File Offset: 0x007F1A74
	private void ClickCallBack(GameObject go)
	{
		int num;
		// Pool items are named by their index, and that name is how a click maps back to a pool
		// slot.
		if (int.TryParse(go.name, out num))
		{
			// Only the slot's GUID is kept; the DTO is updated only when Save is pressed.
			this.recorGUID = this._imagePool[num].guid;
			foreach (YeZhuSolutionPanel.MainImageNode mainImageNode in this._imagePool)
			{
				if (mainImageNode.guid == this.recorGUID)
				{
					mainImageNode.mask.SetActive(true);
				}
				else
				{
					mainImageNode.mask.SetActive(false);
				}
			}
		}
	}

	// Token: 0x0600BABD RID: 47805 RVA: 0x007F392C File Offset: 0x007F1B2C
	private IEnumerator LoadSprite(string url, Image image)
	{
		WWW www = new WWW(url);
		yield return www;
		// On a failed download the image keeps its previous sprite.
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			Texture2D texture = www.texture;
			Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float)texture.width, (float)texture.height), new Vector2(0.5f, 0.5f));
			image.sprite = sprite;
		}
		yield break;
	}

	// Token: 0x0600BABE RID: 47806 RVA: 0x007F3950 File Offset: 0x007F1B50
	private void SaveClickHandle()
	{
		// The client fields are filled before the DTO is sent, because saveHouseLayoutSolution
		// uses this same clientData.
		this.SetCurClientData();
		this.dto.name = this.effectInput.text;
		// If no thumbnail was clicked, the main photo flags from the DTO stay as they were.
		if (!string.IsNullOrEmpty(this.recorGUID))
		{
			for (int i = 0; i < this.dto.solutionTextures.Count; i++)
			{
				if (this.dto.solutionTextures[i].gUID == this.recorGUID)
				{
					this.dto.solutionTextures[i].isMainPhoto = true;
					// The same index is used in currentProgramData, which assumes both texture
					// lists have matching order and length.
					ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = true;
				}
				else
				{
					this.dto.solutionTextures[i].isMainPhoto = false;
					ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = false;
				}
			}
		}
		LoadingPanel.loadingPanel.openLoading();
		ShareMethods.currentProgramData.name = this.dto.name;
		PCController.effectName = this.dto.name;
		PCController.pcController.saveHouseLayoutSolution(this.dto, this.clientData, null, 0);
		this.Close();
	}

	// Token: 0x0600BABF RID: 47807 RVA: 0x007F3A90 File Offset: 0x007F1C90
	private void SetCurClientData()
	{
		// Category, CreatedOn and UpdatedOn get defaults only when empty, keeping an existing
		// client's values.
		if (string.IsNullOrEmpty(this.clientData.Category))
		{
			this.clientData.Category = "潜在客户";
		}
		if (string.IsNullOrEmpty(this.clientData.CreatedOn))
		{
			this.clientData.CreatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}
		if (string.IsNullOrEmpty(this.clientData.UpdatedOn))
		{
			this.clientData.UpdatedOn = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}
		this.clientData.HouseType = this.houseBuild.captionText.text;
		this.clientData.HouseAddress = this.villageName.text;
		this.clientData.ReminderTime = ZFTools.GetNowTime();
		this.clientData.ReminderContent = "";
		this.clientData.Provience = this.province.captionText.text;
		this.clientData.City = this.city.captionText.text;
		this.clientData.Country = this.country.captionText.text;
		// Stores the updated client as the current selection, so the next Open reads it back.
		this.saveCurClientDataJson();
	}

	// Token: 0x0600BAC0 RID: 47808 RVA: 0x007F3BB4 File Offset: 0x007F1DB4
	public override void Close()
	{
		base.Close();
		// Clears the chosen main photo so the next design starts without one.
		this.recorGUID = string.Empty;
	}

	// Token: 0x0600BAC6 RID: 47814 RVA: 0x007F3E2D File Offset: 0x007F202D
	private bool CreateImage(int count)
	{
		if (this.imagePrefab == null)
		{
			return false;
		}
		if (this._imagePool == null)
		{
			this._imagePool = new List<YeZhuSolutionPanel.MainImageNode>();
		}
		this.CreateImageNode(count);
		return true;
	}

	// Token: 0x0600BAC7 RID: 47815 RVA: 0x007F3E60 File Offset: 0x007F2060
	private void CreateImageNode(int count)
	{
		// Starts at the current pool size, so nodes are only ever added and never destroyed. For
		// example, a pool of 5 and a count of 7 adds nodes "5" and "6".
		for (int i = this._imagePool.Count; i < count; i++)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.imagePrefab);
			gameObject.name = i.ToString();
			gameObject.transform.localEulerAngles = Vector3.zero;
			gameObject.transform.localScale = Vector3.one;
			// SetParent keeps world values by default, so the rotation and scale set above may
			// change under a scaled parent.
			gameObject.transform.SetParent(this.imageParent);
			this._imagePool.Add(new YeZhuSolutionPanel.MainImageNode
			{
				item = gameObject,
				image = gameObject.transform.Find("BGMask").GetChild(0).GetComponent<Image>(),
				mask = gameObject.transform.Find("select").transform.gameObject
			});
		}
		// Every node is hidden here, and Open shows only as many as there are textures.
		for (int j = 0; j < this._imagePool.Count; j++)
		{
			this._imagePool[j].item.SetActive(false);
		}
	}

	// Token: 0x0600BAC8 RID: 47816 RVA: 0x007F3F84 File Offset: 0x007F2184
	private void RefreshProvinceAndCity()
	{
		if (this._refreshingArea)
		{
			return;
		}
		this._refreshingArea = true;
		string provinceName = this.province.captionText.text;
		string cityName = this.city.captionText.text;
		Dictionary<string, Dictionary<string, List<string>>> proviceDic = RoomStyleAndType.Instance.proviceDic;
		this.province.ClearOptions();
		List<string> list = new List<string>();
		foreach (string item in proviceDic.Keys)
		{
			list.Add(item);
		}
		this.province.AddOptions(list);
		int provinceIndex = list.IndexOf(provinceName);
		if (provinceIndex >= 0)
		{
			this.province.value = provinceIndex;
		}
		this.city.ClearOptions();
		List<string> list2 = new List<string>();
		// Throws KeyNotFoundException if the province caption is not a key, for example an area
		// value written by Open.
		foreach (KeyValuePair<string, List<string>> keyValuePair in proviceDic[this.province.captionText.text])
		{
			list2.Add(keyValuePair.Key);
		}
		this.city.AddOptions(list2);
		int cityIndex = list2.IndexOf(cityName);
		if (cityIndex >= 0)
		{
			this.city.value = cityIndex;
		}
		// The county list depends on the current province and city captions, so a change to either
		// rebuilds all three lists.
		List<string> options = proviceDic[this.province.captionText.text][this.city.captionText.text];
		this.country.ClearOptions();
		this.country.AddOptions(options);
		this._refreshingArea = false;
	}

	// Token: 0x0400A24A RID: 41546
	public Button cancleBtn;

	// Token: 0x0400A24B RID: 41547
	public Button saveBtn;

	// Token: 0x0400A24C RID: 41548
	public InputField effectInput;

	// Token: 0x0400A24D RID: 41549
	public int houseType;

	// Token: 0x0400A24E RID: 41550
	public Dropdown houseStyle;

	// Token: 0x0400A24F RID: 41551
	public Dropdown houseBuild;

	// Token: 0x0400A250 RID: 41552
	public InputField villageName;

	// Token: 0x0400A251 RID: 41553
	public Dropdown province;

	// Token: 0x0400A252 RID: 41554
	public Dropdown city;

	// Token: 0x0400A253 RID: 41555
	public Dropdown country;

	// Token: 0x0400A254 RID: 41556
	public GameObject scrollView;

	// Token: 0x0400A255 RID: 41557
	public Transform imageParent;

	// Token: 0x0400A256 RID: 41558
	public GameObject imagePrefab;

	// Token: 0x0400A257 RID: 41559
	public Transform togglesParent;

	// Token: 0x0400A258 RID: 41560
	private Toggle[] toggles;

	// Token: 0x0400A25B RID: 41563
	private string recorGUID = string.Empty;

	private bool _refreshingArea;

	private List<string> _styleList = new List<string>
	{
		"现代",
		"欧式",
		"中式",
		"美式",
		"日式",
		"地中海",
		"田园",
		"新古典",
		"东南亚",
		"北欧",
		"新中式",
		"乡村",
		"工业",
		"混搭",
		"后现代"
	};

	private List<string> _houseBuild = new List<string>
	{
		"一居",
		"二居",
		"三居",
		"四居",
		"五居",
		"六居"
	};

	// Token: 0x0400A25F RID: 41567
	private List<YeZhuSolutionPanel.MainImageNode> _imagePool;

	// Token: 0x02001970 RID: 6512
	public class MainImageNode
	{
		// Token: 0x0600BAC9 RID: 47817 RVA: 0x007F422C File Offset: 0x007F242C
		public MainImageNode()
		{
		}

		// Token: 0x0400A260 RID: 41568
		public GameObject item;

		// Token: 0x0400A261 RID: 41569
		public string guid;

		// Token: 0x0400A262 RID: 41570
		public Image image;

		// Token: 0x0400A263 RID: 41571
		public GameObject mask;
	}
}
