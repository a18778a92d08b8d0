using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Undo and redo history of the 3D view, kept like CHouse2D_UndoAndRedo's: each change inserts an
/// entry before it is made, entries after the cursor are dropped when a new one arrives, the list
/// is capped at maxUndoAndRedoNum, and the host's undo/redo buttons follow the cursor.
/// An entry keeps its type and a JSON copy of every plan record passed in (its state before the
/// change). Undo writes those copies back onto the live records in the plan and keeps the
/// current state for redo; rebuilding the 3D objects from the restored records is done by code
/// that is not in the sources.
/// </summary>
public class CHous3D_UndoAndRedo : MonoBehaviour
{
    public static CHous3D_UndoAndRedo Instance;

    private static bool chouse3D_isRecordHave3D;

    /// <summary>
    /// Setting this to true also tells the host the solution changed; false only clears the flag.
    /// </summary>
    public static bool isRecordHave3D
    {
        get { return chouse3D_isRecordHave3D; }
        set
        {
            chouse3D_isRecordHave3D = value;
            if (chouse3D_isRecordHave3D && CSencesController.Instance != null)
            {
                CSencesController.Instance.fnSolutionIsChangedToHost();
            }
        }
    }

    /// <summary>Most entries kept; the oldest is dropped beyond this.</summary>
    public int maxUndoAndRedoNum = 50;

    /// <summary>Entries before this index are applied; entries at or after it wait for redo.</summary>
    [HideInInspector]
    public int curUndoAndRedoNum = 0;

    /// <summary>One plan record kept by an entry: its type and its JSON.</summary>
    public class RecordCopy
    {
        public System.Type type;
        public object live;
        public string json;
    }

    /// <summary>One step of the 3D history.</summary>
    public class My3DUndoAndRedoData
    {
        public ThreeDUndoOrRedoType type;
        public List<RecordCopy> records = new List<RecordCopy>();
        /// <summary>Other values passed in (strings, lists of text, product-ID maps), as given.</summary>
        public List<object> values = new List<object>();
    }

    readonly List<My3DUndoAndRedoData> _my3DUndoAndRedoList = new List<My3DUndoAndRedoData>();

    void Awake()
    {
        Instance = this;
    }

    static bool IsPlanRecord(object value)
    {
        return value is RoomProductDto || value is RoomWallDto || value is RoomDto || value is BoDaXianDto
            || value is RoomWallDoorDto || value is RoomWallWindowDto || value is RoomWallHoleDto || value is YaoXianDto
            || value is HouseGroupProduct || value is HouseUsedCustomImage;
    }

    static void AddValue(My3DUndoAndRedoData data, object value)
    {
        if (value == null)
        {
            return;
        }
        if (IsPlanRecord(value))
        {
            data.records.Add(Copy(value));
            return;
        }
        System.Collections.IEnumerable list = value as System.Collections.IEnumerable;
        if (!(value is string) && list != null)
        {
            bool anyRecord = false;
            foreach (object item in list)
            {
                if (item != null && IsPlanRecord(item))
                {
                    data.records.Add(Copy(item));
                    anyRecord = true;
                }
            }
            if (anyRecord)
            {
                return;
            }
        }
        data.values.Add(value);
    }

    static RecordCopy Copy(object record)
    {
        return new RecordCopy
        {
            type = record.GetType(),
            live = record,
            json = JsonConvert.SerializeObject(record, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore })
        };
    }

    /// <summary>
    /// Records a 3D change before it is made. The arguments after the type are the records and
    /// values the change touches, in the order each caller passes them (nulls are skipped).
    /// </summary>
    public void InsertOperation(ThreeDUndoOrRedoType type, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHous3D_UndoAndRedo.InsertOperation type = " + type.ToString(), false);
        My3DUndoAndRedoData data = new My3DUndoAndRedoData();
        data.type = type;
        AddValue(data, arg1);
        AddValue(data, arg2);
        AddValue(data, arg3);
        AddValue(data, arg4);
        AddValue(data, arg5);
        Insert(data);
    }

    /// <summary>Records a batch replacement of products, doors, windows or holes (GUID → old / new product ID).</summary>
    public void InsertPCReplaceUndoAndRedo(ThreeDUndoOrRedoType type, Dictionary<string, string> oldProductDic, Dictionary<string, string> newProductDic)
    {
        My3DUndoAndRedoData data = new My3DUndoAndRedoData();
        data.type = type;
        data.values.Add(oldProductDic != null ? new Dictionary<string, string>(oldProductDic) : null);
        data.values.Add(newProductDic != null ? new Dictionary<string, string>(newProductDic) : null);
        Insert(data);
    }

    void Insert(My3DUndoAndRedoData data)
    {
        isRecordHave3D = true;
        // Entries waiting for redo are dropped when a new change arrives.
        if (curUndoAndRedoNum < _my3DUndoAndRedoList.Count)
        {
            _my3DUndoAndRedoList.RemoveRange(curUndoAndRedoNum, _my3DUndoAndRedoList.Count - curUndoAndRedoNum);
        }
        _my3DUndoAndRedoList.Add(data);
        if (_my3DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            _my3DUndoAndRedoList.RemoveAt(0);
        }
        curUndoAndRedoNum = _my3DUndoAndRedoList.Count;
        setUndoRedoStatus();
    }

    /// <summary>Tells the host whether undo and redo are possible now.</summary>
    public void setUndoRedoStatus()
    {
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        data.canUndo = curUndoAndRedoNum > 0;
        data.canRedo = curUndoAndRedoNum < _my3DUndoAndRedoList.Count;
        if (CSencesController.Instance != null)
        {
            CSencesController.Instance.fnUndoOrRedoDisplayStatus(JsonConvert.SerializeObject(data));
        }
    }

    /// <summary>Undoes the entry before the cursor or redoes the one at it, then refreshes the buttons.</summary>
    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            if (curUndoAndRedoNum > 0 && curUndoAndRedoNum - 1 < _my3DUndoAndRedoList.Count)
            {
                Swap(_my3DUndoAndRedoList[curUndoAndRedoNum - 1]);
                curUndoAndRedoNum--;
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            if (curUndoAndRedoNum < _my3DUndoAndRedoList.Count)
            {
                Swap(_my3DUndoAndRedoList[curUndoAndRedoNum]);
                curUndoAndRedoNum++;
            }
        }
        isRecordHave3D = true;
        setUndoRedoStatus();
    }

    /// <summary>
    /// Writes each kept copy back onto its live record and keeps the record's present state in
    /// its place, so the same entry serves undo and redo in turn.
    /// </summary>
    static void Swap(My3DUndoAndRedoData data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CHous3D_UndoAndRedo apply type = " + data.type.ToString(), false);
        JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };
        foreach (RecordCopy copy in data.records)
        {
            if (copy.live == null)
            {
                continue;
            }
            string present = JsonConvert.SerializeObject(copy.live, settings);
            JsonConvert.PopulateObject(copy.json, copy.live, settings);
            copy.json = present;
        }
    }
}
