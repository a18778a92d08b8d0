/*
 * A RecordCount and a list of reminders, each a title and URL; the list starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ReminderResultData
{
    public int RecordCount { get; set; }
    public List<RemindersData> Reminders = new List<RemindersData>();
}
