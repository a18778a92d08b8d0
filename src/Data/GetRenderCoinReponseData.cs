/*
 * Response whose Result is a single integer, added to the fields inherited from defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRenderCoinReponseData : defaultData
{
    public int Result { get; set; }
}
