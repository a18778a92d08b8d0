using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Shared definitions of the saved data records.</summary>
public class BaseDataModel
{
    /// <summary>The records' DeleteStatus values (as DeleteStatus_Enum).</summary>
    public enum DeleteStatusEnum
    {
        Deleted = 1,
    }
}
