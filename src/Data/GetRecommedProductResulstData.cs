/*
 * Response that adds a RecommendProductResultData Result to the fields inherited from defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetRecommedProductResulstData : defaultData
{
    public RecommendProductResultData Result { get; set; }
}
