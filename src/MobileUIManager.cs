/*
 * Single manager that gathers every MobileUIBase under its object, inactive ones included. It
 * keeps one per concrete type and calls Init on each once. GetWindow<T> looks panels up by type,
 * building the table on demand if Start has not yet run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobileUIManager : MonoBehaviour
{
    private MobileUIBase[] mobileUIBase;
    Dictionary<System.Type, MobileUIBase> dict = new Dictionary<System.Type, MobileUIBase>();

    private static MobileUIManager _instance;
    public static MobileUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // A second manager destroys its own object and stops here, so _instance keeps the first.
        if (Instance != null)
        {
            DestroyImmediate(this.gameObject);
            return;
        }
        _instance = this;
    }

    private void Start()
    {
        GetUIs();
    }

    void GetUIs()
    {
        mobileUIBase = _instance.transform.GetComponentsInChildren<MobileUIBase>(true);
        for (int i = 0; i < mobileUIBase.Length; i++)
        {
            // When two panels share a type, only the first found is registered and initialized.
            if (!dict.ContainsKey(mobileUIBase[i].GetType()))
            {
                dict.Add(mobileUIBase[i].GetType(), mobileUIBase[i]);
                mobileUIBase[i].Init();
            }
        }
    }

    public static T GetWindow<T>() where T : MobileUIBase
    {
        if (_instance.dict.Count == 0)
        {
            _instance.GetUIs();
        }

        // T must be the panel's exact runtime type; an unregistered type makes the dictionary
        // indexer throw KeyNotFoundException.
        return _instance.dict[typeof(T)] as T;
    }

    private List<MobileUIBase> _listPop = new List<MobileUIBase>();


}
