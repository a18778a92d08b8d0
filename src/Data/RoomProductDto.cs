using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class RoomProductDto
{
    public string BeddingGUID { get; set; }
    public int DeleteStatus { get; set; }
    public string FlipStatus { get; set; }
    public string GroupGUID { get; set; }
    public double GuiZaoNiAngel { get; set; }
    public int GuiZaoNiLayer { get; set; }
    public bool IsChangeHeight { get; set; }
    public string MakeupID { get; set; }
    public ShowMenuControllerPointDto MenuLocation { get; set; }
    public string ModelID { get; set; }
    public string PriceOptionDetailID { get; set; }
    public string PriceOptionalDetailGUID { get; set; }
    public string ProductDtoTextureURL { get; set; }
    public MyTextureDto ProductFloor { get; set; }
    public int RelationProductID { get; set; }
    public string RoomDtoGuid { get; set; }
    public bool ShowMatSameAs { get; set; }
    public bool ShowReplaceBtn { get; set; }
    public string UpProductGUID { get; set; }
    public float _tempProHeight { get; set; }
    public float _tempProWidth { get; set; }
    public float _tempProlength { get; set; }
    public int _tempX { get; set; }
    public int _tempY { get; set; }
    public double angle { get; set; }
    public int canDelete { get; set; }
    public int categoryID { get; set; }
    public string coordinate { get; set; }
    public string gUID { get; set; }
    public string guiZaoNiSuCaiColor { get; set; }
    public string id { get; set; }
    public int isMaterial { get; set; }
    public bool isMiniVersion { get; set; }
    public int isPendant { get; set; }
    public int isUserCreate { get; set; }
    public string liangZhuTexProID { get; set; }
    public double lightRange { get; set; }
    public double lightness { get; set; }
    public double marginFloor { get; set; }
    public float marginLeft { get; set; }
    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();
    public string onZhuZiGUID { get; set; }
    public string onZhuZiMeshName { get; set; }
    public string originalSize { get; set; }
    public double price { get; set; }
    public string productCompanyID { get; set; }
    public string productID { get; set; }
    public int productOverdue { get; set; }
    public string productPriceID { get; set; }
    public string productRootID { get; set; }
    public string realSize { get; set; }
    public string wallGUID { get; set; }
    public int zhuZiDingXianHeight { get; set; }
    public string zhuZiDingXianID { get; set; }
    public int zhuZiTiJiaoXianHeight { get; set; }
    public string zhuZiTiJiaoXianID { get; set; }
    public List<YaoXianDto> zhuZiYaoXianList = new List<YaoXianDto>();
    /// <summary>GUIDs of the products standing on this one.</summary>
    public List<string> OnProductGUIDList = new List<string>();

    /// <summary>Copy for the undo list and for duplicates; lists are new lists.</summary>
    public RoomProductDto Clone()
    {
        RoomProductDto copy = (RoomProductDto)this.MemberwiseClone();
        copy.miniModelChangeMat = miniModelChangeMat == null ? null : new List<RoomProductMiniModelChangeMat>(miniModelChangeMat);
        copy.zhuZiYaoXianList = zhuZiYaoXianList == null ? null : new List<YaoXianDto>(zhuZiYaoXianList);
        copy.OnProductGUIDList = OnProductGUIDList == null ? null : new List<string>(OnProductGUIDList);
        if (ProductFloor != null)
        {
            copy.ProductFloor = ProductFloor.Clone();
        }
        return copy;
    }

    public bool IsNullOrDeleted()
    {
        return this == null || this.DeleteStatus == (int)DeleteStatus_Enum.Deleted;
    }

    /// <summary>Height of the product above the floor, in data units.</summary>
    public void setProMarginFloor(double margin)
    {
        this.marginFloor = margin;
    }

    /// <summary>
    /// A height the user set by hand: stored like setProMarginFloor and flagged, so the automatic
    /// snapping to floor or ceiling leaves it alone.
    /// </summary>
    public void HandleSetProMarginFloor(double margin)
    {
        setProMarginFloor(margin);
        this.IsChangeHeight = true;
    }

    /// <summary>A product of a wall category (wall-hung, incl. modelling walls).</summary>
    public bool checkOnTheWall()
    {
        return checkCategoryIn(DrawRoomScript.drawRoomScript == null ? null : DrawRoomScript.drawRoomScript.wallCategorys) || checkIsModelingWall();
    }

    /// <summary>A product of a modelling-wall category (造型墙).</summary>
    public bool checkIsModelingWall()
    {
        return checkCategoryIn(DrawRoomScript.drawRoomScript == null ? null : DrawRoomScript.drawRoomScript.modelingWallCategorys);
    }

    /// <summary>A pendant: a product hung from the ceiling.</summary>
    public bool checkHangCeilling()
    {
        return this.isPendant == 1;
    }

    private bool checkCategoryIn(List<string> categorys)
    {
        return categorys != null && categorys.Contains(this.categoryID.ToString());
    }

    /// <summary>Forgets the products recorded as standing on this one.</summary>
    public void clearOnProductGUIDList()
    {
        if (OnProductGUIDList == null)
        {
            OnProductGUIDList = new List<string>();
        }
        OnProductGUIDList.Clear();
    }

    /// <summary>
    /// Designs saved before the list existed recorded the product standing on this one only by
    /// that product's UpProductGUID; this collects those into OnProductGUIDList.
    /// </summary>
    public void setOldOnProductsGUIDToList()
    {
        if (OnProductGUIDList == null)
        {
            OnProductGUIDList = new List<string>();
        }
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return;
        }
        foreach (RoomProductDto other in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (other != null && other != this && other.DeleteStatus != (int)DeleteStatus_Enum.Deleted
                && other.UpProductGUID == this.gUID && !OnProductGUIDList.Contains(other.gUID))
            {
                OnProductGUIDList.Add(other.gUID);
            }
        }
    }

}
