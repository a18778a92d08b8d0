/// <summary>
/// Where a kind of product goes, as the tag the drag hint reads (DragImage): "wallparent" for
/// products placed in a wall as a whole (doors, windows and openings), "wall" for wall-mounted items,
/// "celling" for ceiling items, and "floor" for everything else.
/// </summary>
public static class TypeManager
{
    public static string getTag(ProduceSortList sort)
    {
        switch (sort)
        {
            case ProduceSortList.default3DWallParentID:
            case ProduceSortList.defaultMenID:
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defultYangTai:
            case ProduceSortList.defaultWallHole:
                return "wallparent";
            case ProduceSortList.defaultWallDengID:
            case ProduceSortList.defaultGuaHuaID:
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
