using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Details of one saved design or show room (home scene): name, description and main picture, with
/// buttons that open it in the design scene through PCController.OpenExistingDesign. Callers first
/// Open() it while the details download, then Initialize it with the reply.
/// </summary>
public class ViewSolutionsDetailsPanel : UIView
{
    public Button closeBtn;

    /// <summary>Opens the design as it is.</summary>
    public Button openBtn;

    /// <summary>Opens the design keeping only the factory hard-decoration products.</summary>
    public Button openFacHardBtn;

    public Text nameText;

    public Text descriptionText;

    public Image mainImage;

    /// <summary>The design shown (null until Initialize).</summary>
    public GetHouseLayoutSolutionDetailReponseData Result { get; private set; }

    /// <summary>The design's numeric ID as the list that opened the panel knows it.</summary>
    public int SolutionID { get; private set; }

    /// <summary>
    /// True for the user's own designs (personal and customer lists, a design just saved): they
    /// open as themselves and the factory hard-decoration choice is hidden. Other designs (the
    /// solution store, designs under audit) open as new, unsaved copies.
    /// </summary>
    public bool IsHide { get; private set; }

    public bool IsVipApply { get; private set; }

    /// <summary>True when opened from the audit list.</summary>
    public bool IsAudit { get; private set; }

    public override void Init()
    {
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Close);
        }
        if (openBtn != null)
        {
            openBtn.onClick.AddListener(() => OpenDesign(false));
        }
        if (openFacHardBtn != null)
        {
            openFacHardBtn.onClick.AddListener(() => OpenDesign(true));
        }
    }

    /// <summary>Shows the details of a design.</summary>
    public void Initialize(GetHouseLayoutSolutionDetailReponseData data, int id, bool isHide, bool isVipApply = false, bool isAudit = false)
    {
        Result = data;
        SolutionID = id;
        IsHide = isHide;
        IsVipApply = isVipApply;
        IsAudit = isAudit;
        if (!gameObject.activeSelf)
        {
            Open();
        }
        if (data == null)
        {
            return;
        }
        if (nameText != null)
        {
            nameText.text = data.Name;
        }
        if (descriptionText != null)
        {
            descriptionText.text = !string.IsNullOrEmpty(data.Description) ? data.Description : data.Introduction;
        }
        if (openFacHardBtn != null)
        {
            openFacHardBtn.gameObject.SetActive(!isHide);
        }
        if (mainImage != null && data.Images != null && data.Images.Count > 0)
        {
            BuildingImages main = data.Images.Find(i => i != null && i.IsMainImage) ?? data.Images[0];
            if (main != null && !string.IsNullOrEmpty(main.ImageURL))
            {
                RectTransform rt = mainImage.rectTransform;
                DownLoadUIManger.Instance.DownLoadTexture(main.ImageURL, mainImage, rt != null ? rt.sizeDelta : Vector2.zero);
            }
        }
    }

    /// <summary>
    /// Opens the design in the design scene. Precise-measurement designs (provider version 2) are
    /// refused on this client, as the design lists do.
    /// </summary>
    void OpenDesign(bool displayFactoryHard)
    {
        if (Result == null)
        {
            return;
        }
        if (Result.ProviderVersion == 2)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("精准量房、样板间电脑端暂时不支持打开，请使用iPad端打开。"), "", MultilingualController.GetLocalizationStringByKey("确定"), "", (a) => { }, false);
            return;
        }
        // SaveStatus 0 keeps the design's own record; 1 makes the opened design a new one, so
        // saving does not overwrite the original.
        int stateID = IsHide ? 0 : 1;
        GetHouseLayoutSolutionDetailReponseData data = Result;
        CloseWithActive();
        PCController.pcController.OpenExistingDesign(data, SolutionID, stateID, displayFactoryHard);
    }

    /// <summary>Hides the panel at once, without its closing animation.</summary>
    public void CloseWithActive()
    {
        gameObject.SetActive(false);
        ZFTools.CleanCursStatus();
    }
}
