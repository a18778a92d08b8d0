/*
 * Serializable response to a favorite removal, holding only an action result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DelFavoriteResponeData
{
    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
}
