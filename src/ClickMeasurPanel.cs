/*
 * Shows an editor for one measured distance. Open stores the distance as JSON, and DisD parses it
 * anew on each read, so edits go to a fresh copy and never back into the stored JSON. When the
 * JSON has a wallGUID, confirming sends only the typed number. Otherwise the toggles stand for the
 * LineData entries, NowIndex tracks the chosen one, and confirming sends the whole record with the
 * new Distance and that entry's GUID as SelectGUID. Init must run before Open so that buttons and
 * toggles have listeners.
 */
using LantaviaCommonData;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickMeasurPanel : MonoBehaviour
{
    public Button closeBtn, sureBtn, DeleteBtn;
    public InputField disInput;
    public Toggle[] toggles;
    string JsonValue = string.Empty;
    /// <summary>
    /// Index of the chosen toggle, which is also the LineData index used on confirm; Open resets it
    /// to 0.
    /// </summary>
    int NowIndex;
    public void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            double result;
            // Non-numeric text does nothing: the panel stays open and nothing is sent.
            if (double.TryParse(disInput.text, out result))
            {
                //波打线的测距
                if (!string.IsNullOrEmpty(DisD.wallGUID))
                {
                    CUserInterface.userInterface.fnGetFromIOSMeasureMentToWall(result.ToString());
                }
                else
                {
                    // DisD returns a newly parsed object, so these edits leave JsonValue
                    // unchanged, and reading the GUID parses the JSON once more.
                    DistanceLineData data = DisD;
                    data.Distance = result;
                    data.SelectGUID = DisD.LineData[NowIndex].GUID;
                    string Value = JsonConvert.SerializeObject(data);
                    CUserInterface.userInterface.fnGetFromIOSMeasureMent(Value);
                }
                Close();
            }
        });

        DeleteBtn.onClick.AddListener(() =>
        {
            string Value = JsonConvert.SerializeObject(DisD);
            CUserInterface.userInterface.fnDeleteMeasureDistance(Value);
            Close();
        });
        // Only a toggle turning on is handled, so switching off the previous toggle leaves
        // NowIndex alone.
        toggles[0].onValueChanged.AddListener((bool n) =>
        {
            if (n)
            {
                Set(0, n);
            }
        }
        );

        toggles[1].onValueChanged.AddListener((bool n) =>
        {
            if (n)
            {
                Set(1, n);
            }
        }
        );
    }

    private void Set(int index, bool state)
    {
        toggles[index].isOn = state;
        NowIndex = index;
    }

    public void Open(string str)
    {
        NowIndex = 0;
        if (InputNumberPanel.Instance != null && InputNumberPanel.Instance.gameObject.activeSelf)
        {
            InputNumberPanel.Instance.Close(false);
        }
        gameObject.SetActive(true);
        JsonValue = str;
        // Shown without decimals, e.g. a Distance of 1234.6 appears as 1235.
        disInput.text = DisD.Distance.ToString("F0");
        if (!string.IsNullOrEmpty(DisD.wallGUID))
        {
            //这是波打线的测距
            toggles[0].gameObject.SetActive(false);
            toggles[1].gameObject.SetActive(false);

            // In the wall case the first toggle is shown only when the selected product has a
            // small image, which loads into it; otherwise both toggles stay hidden.
            RoomProductDto roomPorduct = ShareMethods.GetProductDataByGUID(DisD.SelectGUID);
            if (roomPorduct != null)
            {
                Products product = CSencesController.Instance.fnGetProducts(roomPorduct.productID, null, null);
                if (product != null && !string.IsNullOrEmpty(product.SmallImageURL))
                {
                    toggles[0].gameObject.SetActive(true);
                    NowIndex = 0;
                    // StartCoroutine fails on an inactive GameObject, hence this guard before each
                    // coroutine.
                    if (this != null && gameObject != null && gameObject.activeInHierarchy)
                    {
                        StartCoroutine(RoomStyleAndType.Instance.LoasSprite(product.SmallImageURL, toggles[0].transform.Find("Background").GetComponent<Image>()));
                    }
                }
            }
        }
        else
        {
            toggles[0].gameObject.SetActive(true);
            toggles[1].gameObject.SetActive(true);
            // Each LineData entry i drives toggles[i]: its image loads into the Background child
            // or the sprite is cleared, and the toggle whose GUID matches SelectGUID is turned on
            // and becomes NowIndex.
            for (int i = 0; i < DisD.LineData.Count; i++)
            {
                if (DisD.LineData[i].SamllImageUrl != null)
                {
                    if (this != null && gameObject != null && gameObject.activeInHierarchy)
                    {
                        StartCoroutine(RoomStyleAndType.Instance.LoasSprite(DisD.LineData[i].SamllImageUrl, toggles[i].transform.Find("Background").GetComponent<Image>()));
                    }
                }
                else
                {
                    toggles[i].transform.Find("Background").GetComponent<Image>().sprite = null;
                }

                if (DisD.SelectGUID.Equals(DisD.LineData[i].GUID))
                {
                    toggles[i].isOn = true;
                    NowIndex = i;
                }
                else
                {
                    toggles[i].isOn = false;
                }
            }
        }
        if (this != null && gameObject != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(changeToggleValue());
        }

    }

    /// <summary>
    /// Turns toggles[NowIndex] on again after 0.3 seconds, so the toggle chosen in Open is on at
    /// the end of that delay whatever changed it meanwhile.
    /// </summary>
    IEnumerator changeToggleValue()
    {
        yield return new WaitForSeconds(0.3f);
        toggles[NowIndex].isOn = true;
    }

    public DistanceLineData DisD
    {
        get
        {
            return JsonConvert.DeserializeObject<DistanceLineData>(JsonValue);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // Any left mouse press while the panel is active closes it, unless
        // PanelManger.IsClickOnUGUI reports the click as on UI.
        if (gameObject.activeSelf && Input.GetMouseButtonDown(0))
        {
            if (!PanelManger.IsClickOnUGUI)
            {
                Close();
            }
        }
    }
}
