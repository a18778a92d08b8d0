/// <summary>
/// Where a kind of product goes, as the tag the drag hint reads (DragImage): "wallparent" for
/// products placed on a wall as a whole, "wall" for doors, windows and wall-mounted items,
/// "celling" for ceiling items, and "floor" for everything else.
/// </summary>
public static class TypeManager
{
    public static string getTag(ProduceSortList sort)
    {
        switch (sort)
        {
            case ProduceSortList.default3DWallParentID:
                return "wallparent";
            case ProduceSortList.defaultMenID:
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultWallHole:
            case ProduceSortList.defaultWallDengID:
            case ProduceSortList.defaultGuaHuaID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defaultQiangZhiID:
            case ProduceSortList.defaultQiangZhuanID:
            case ProduceSortList.defaultZaoXinQiang:
            case ProduceSortList.defaultChuangLianID:
            case ProduceSortList.defaultYaoXian:
            case ProduceSortList.defaultTiJiaoXian:
                return "wall";
            case ProduceSortList.defaultDiaoDengID:
            case ProduceSortList.defaultXiDingDengID:
            case ProduceSortList.defaultTianHuaBanID:
            case ProduceSortList.defaultDiaoDing:
            case ProduceSortList.defaultDingXian:
            case ProduceSortList.defaultDingQi:
            case ProduceSortList.defaultKouBan:
                return "celling";
            default:
                return "floor";
        }
    }
}
