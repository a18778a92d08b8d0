/*
 * Chooses an AIRoomBuilderBase subclass from the room's romeTypeCode string and passes the same
 * five arguments to it unchanged, so every builder starts from identical inputs.
 */
using System.Collections.Generic;

public class AiRoomBuliderFactory
{
    public static
        AIRoomBuilderBase getBuilder
        (HouseLayoutSolutionDto AIHouseDto, string AIRoomGUID, RoomDto addRoomDto, List<Products> allProducts, List<string> createProductIDs)
    {
        // Codes are compared as exact strings, so "100" matches but " 100" or 100 as a number
        // would not; a null addRoomDto throws here.
        if (addRoomDto.romeTypeCode == "100" || addRoomDto.romeTypeCode == "106")
        {
            return new AIRoomBedroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "101" || addRoomDto.romeTypeCode == "110")
        {
            return new AIRoomLivingroom(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "102")
        {
            return new AIRoomRestaurant(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "115")
        {
            return new AIRoomChildren(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "700")
        {
            return new AIRoomBoss(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        else if (addRoomDto.romeTypeCode == "704")
        {
            return new AIRoomMeeting(AIHouseDto, AIRoomGUID, addRoomDto, allProducts, createProductIDs);
        }
        // Any unlisted code, including a null romeTypeCode, returns null, so callers must check
        // before using the builder.
        return null;
    }
}
