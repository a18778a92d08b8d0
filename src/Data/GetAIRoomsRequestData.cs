/*
 * Serializable request for a page of AI rooms by customer, language, room type and optional style.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetAIRoomsRequestData
{
    public int CutomerID { get; set; }
    public string LanguageCode { get; set; }
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
    public int RoomType { get; set; }
    /// <summary>
    /// Nullable, so an unset style stays distinct from style 0.
    /// </summary>
    public int? StyleID { get; set; }
}
