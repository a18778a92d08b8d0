/*
 * Request parameters for render images: client and user IDs, language, paging, and the renderIDs
 * list, which starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderImageRequestData
{
    public int ClientID { get; set; }
    public string LanguageCode { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
    public int UserID { get; set; }
    public List<int> renderIDs = new List<int>();
}
