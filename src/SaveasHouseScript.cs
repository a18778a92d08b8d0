using System.Collections;
using UnityEngine;

/// <summary>
/// "Save the plan as a new one": after the data of the copy has been downloaded, every GUID of
/// the plan is replaced by a new one so it is stored as a separate design. That rewrite is done
/// by code that is not in the sources; the request is logged.
/// </summary>
public class SaveasHouseScript : MonoBehaviour
{
    public static SaveasHouseScript saveasHouseScript;

    void Awake()
    {
        saveasHouseScript = this;
    }

    public IEnumerator saveasHouseByJson(string json)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SaveasHouseScript.saveasHouseByJson " + json, false);
        yield break;
    }
}
