/*
 * Response whose Result is a list of GetValidResolutionForRenderID entries, empty until filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetValidResolutionForRenderIDReponseData : defaultData
{
    public List<GetValidResolutionForRenderID> Result = new List<GetValidResolutionForRenderID>();
}
