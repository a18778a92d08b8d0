/*
 * Response that adds a ReminderResultData Result to the fields inherited from defaultData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GetReminderReponseResultData : defaultData
{
    public ReminderResultData Result { get; set; }
}
