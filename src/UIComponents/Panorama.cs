using System;
using System.Collections.Generic;

// The panorama list handed to the mobile host (CSencesController.fnGetPanoramasToU3d): one
// customer, its design (Solution), the design's rooms and each room's panorama image. Kept in this
// namespace, which only that file imports, because the name Image is UnityEngine.UI.Image
// everywhere else.
namespace UIComponents
{
    [Serializable]
    public class Panorama
    {
        public int CustomerID { get; set; }
        public List<Solution> Solutions = new List<Solution>();
    }

    [Serializable]
    public class Solution
    {
        public string GUID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int DecorationStyle { get; set; }
        public string MainImageUrl { get; set; }
        public List<Room> Rooms = new List<Room>();
    }

    [Serializable]
    public class Room
    {
        public string GUID { get; set; }
        public string Name { get; set; }
        public int RoomType { get; set; }
        public int RoomTypeDescription { get; set; }
        public List<Image> Images = new List<Image>();
    }

    [Serializable]
    public class Image
    {
        public string GUID { get; set; }
        public string ImageUrl { get; set; }
    }
}
