/*
 * Serializable pair of flags telling whether undo and redo are available.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UndoRedoDisplayStatusData
{
    public bool canRedo { get; set; }
    public bool canUndo { get; set; }
}
