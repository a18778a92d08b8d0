using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Token: 0x02000029 RID: 41
public class PriceOptionButtonNode : MonoBehaviour
{
	/// <summary>
	/// Gets this button's GameObject so one handler can tell which option was clicked.
	/// </summary>
	public Action<GameObject> CallBack;

	private Button button;

	private GameObject mask;

	private Text contextText;

	private bool selectState;

	private Image contentImage;

	private string contextImageURL;

	// Token: 0x0600012B RID: 299 RVA: 0x00002BFF File Offset: 0x00000DFF
	private void Start()
	{
		// The listener is added in Start, so a CallBack assigned before or after Start is still
		// used when clicked.
		this.button = base.GetComponent<Button>();
		this.button.onClick.AddListener(delegate()
		{
			if (this.CallBack != null)
			{
				this.CallBack(base.gameObject);
			}
		});
	}

	// Token: 0x1700005E RID: 94
	// (get) Token: 0x0600012C RID: 300 RVA: 0x00002C2A File Offset: 0x00000E2A
	// (set) Token: 0x0600012D RID: 301 RVA: 0x00002C32 File Offset: 0x00000E32
	public ServiceResponseProductPriceOptionDetailData priceOptionDetailData { get; set; }

	// Token: 0x1700005F RID: 95
	// (get) Token: 0x0600012E RID: 302 RVA: 0x000C03B8 File Offset: 0x000BE5B8
	private GameObject Mask
	{
		get
		{
			// Looked up once by child name and cached; it throws if there is no child named
			// "Image".
			if (this.mask == null)
			{
				this.mask = base.transform.Find("Image").gameObject;
			}
			return this.mask;
		}
	}

	// Token: 0x17000060 RID: 96
	// (get) Token: 0x0600012F RID: 303 RVA: 0x000C03EC File Offset: 0x000BE5EC
	private Text ContentText
	{
		get
		{
			if (this.contextText == null)
			{
				// Looked up once by child name and cached; it throws if there is no child named
				// "Text".
				this.contextText = base.transform.Find("Text").GetComponent<Text>();
			}
			return this.contextText;
		}
	}

	// Token: 0x17000061 RID: 97
	// (get) Token: 0x06000130 RID: 304 RVA: 0x00002C3B File Offset: 0x00000E3B
	// (set) Token: 0x06000131 RID: 305 RVA: 0x00002C43 File Offset: 0x00000E43
	public bool SelectState
	{
		get
		{
			return this.selectState;
		}
		set
		{
			// The mask's visibility always matches selectState, so callers must change selection
			// through this property.
			this.Mask.SetActive(value);
			this.selectState = value;
		}
	}

	// Token: 0x17000062 RID: 98
	// (get) Token: 0x06000132 RID: 306 RVA: 0x00002C58 File Offset: 0x00000E58
	public Image ContentImage
	{
		get
		{
			if (this.contentImage == null)
			{
				// Uses the first child, so the prefab's child order matters here.
				this.contentImage = base.transform.GetChild(0).GetComponent<Image>();
			}
			return this.contentImage;
		}
	}

	// Token: 0x17000063 RID: 99
	// (get) Token: 0x06000133 RID: 307 RVA: 0x00002C7F File Offset: 0x00000E7F
	// (set) Token: 0x06000134 RID: 308 RVA: 0x00002C8C File Offset: 0x00000E8C
	public string ContextTitle
	{
		get
		{
			return this.ContentText.text;
		}
		set
		{
			this.ContentText.text = value;
		}
	}

	// Token: 0x17000064 RID: 100
	// (get) Token: 0x06000135 RID: 309 RVA: 0x00002C9A File Offset: 0x00000E9A
	// (set) Token: 0x06000136 RID: 310 RVA: 0x00002CA2 File Offset: 0x00000EA2
	public string ContextImageURL
	{
		get
		{
			return this.contextImageURL;
		}
		set
		{
			// Only stored; nothing in this class loads the image.
			this.contextImageURL = value;
		}
	}
}
