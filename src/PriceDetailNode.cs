/*
 * Fills a product detail table. SetPriceDetail removes rows left from the previous call, then adds
 * one bold row for each space-separated token of Description, with each row taking the text after
 * the first colon and the final token skipped. When the price is positive and the range type is
 * nonzero, it adds a red price row. It then assigns PriceData, whose setter fills the fixed fields
 * and resizes the material description box from its line count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Events;
using Newtonsoft.Json;
/// <summary>
/// 查看产品详情的表格。
/// </summary>
public class PriceDetailNode : MonoBehaviour
{
    public Transform detailParent;
    public GameObject txtPrefab;
    public Text mMaterialDesTxt;
    public RectTransform MaterialTrans;

    public Text mCodeTxt;
    public Text mUnitTxt;

    public Text mVolumeTxt;
    public Text mNumberUnitTxt;
    public Text mKgTxt;
    public GameObject Sizeobj;

    public Text mSizeTxt;

    private string unit;//接收专来的单位

    void Awake()
    {
        // The template is hidden, and each clone is activated explicitly.
        txtPrefab.SetActive(false);
    }

    /// <summary>
    /// 设置详情
    /// </summary>
    /// <param name="data"></param>
    public void SetPriceDetail(ServiceResponseProductPriceData data, string unit, string size)
    {
        DestroyTxtParentChild();
        // Stored before the null check, so the PriceData setter later shows the unit passed with
        // this data.
        this.unit = unit;
        if (data == null)
        {
            return;
        }
        // The last token is never shown. A token without a colon gives IndexOf -1, so Remove(0, 0)
        // keeps it whole. "a:1 b:2 c" yields rows " 1" and " 2".
        string[] split = data.Description.Split(new[] { ' ' });
        for (int i = 0; i < split.Length - 1; i++)
        {
            int index = split[i].IndexOf(":");
            string str = split[i].Remove(0, index + 1);
            GameObject go = Instantiate(txtPrefab);
            go.transform.SetParent(detailParent, true);
            go.gameObject.SetActive(true);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Text>().text = string.Format(" {0}", str);
            go.GetComponent<Text>().fontStyle = FontStyle.Bold;
        }
        if (data.FinallyPrice > 0 && PCController.CurrentRangeType != 0)
        {
            GameObject go = Instantiate(txtPrefab);
            go.transform.SetParent(detailParent, true);
            go.gameObject.SetActive(true);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Text>().alignment = TextAnchor.MiddleRight;
            // F2 gives two decimals, so 12.5 shows as "12.50".
            go.GetComponent<Text>().text = string.Format("<color=red>￥:{0:F2}</color>  ", data.FinallyPrice);
            go.GetComponent<Text>().fontStyle = FontStyle.Bold;
        }
        PriceData = data;
    }

    ServiceResponseProductPriceData PriceData
    {
        set
        {
            mMaterialDesTxt.text = string.Format("{0}", value.MaterialDescription);
            // Each newline-separated line counts as ceil(length/23) lines. Lines of 30 and 10
            // characters give 2+1 = 3, so the height is 60; one short line gives 35.
            string[] arr = mMaterialDesTxt.text.Split("\n"[0]);//判断字符串的回车换行的个数，并且设置
            int lineNum = 0;
            foreach (var item in arr)
            {
                lineNum += Mathf.CeilToInt(item.Length / 23f);
            }
            MaterialTrans.sizeDelta = new Vector2(MaterialTrans.sizeDelta.x, lineNum > 1 ? 20 * lineNum : 35);
            mCodeTxt.text = string.Format("{0}", value.ProductCode);
            mUnitTxt.text = string.Format("{0}", unit);
            mVolumeTxt.text = string.Format("{0}", value.VolumeCubicMeter);
            mNumberUnitTxt.text = string.Format("{0}", value.PackageCount);
            mKgTxt.text = string.Format("{0}", value.WeightKG);
            if (ZFTools.IsNotSimlifiedCN()) // 纯重英文客户端隐藏尺寸显示
            {
                // Hides the row two levels above the unit text.
                mUnitTxt.gameObject.transform.parent.parent.gameObject.SetActive(false);
            }
        }
    }




    void DestroyTxtParentChild()
    {
        // The loop stops at index 1, so child 0 of detailParent is kept.
        for (int i = detailParent.childCount - 1; i >= 1; i--)
        {
            DestroyObject(detailParent.GetChild(i).gameObject);
        }
    }
}
