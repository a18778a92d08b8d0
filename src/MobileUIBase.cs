/*
 * Base for mobile panels: Open and Close only toggle the GameObject, and Init and Update are empty
 * hooks for subclasses.
 */
using UnityEngine;

public class MobileUIBase : MonoBehaviour
{
    public virtual void Init()
    {

    }


    public virtual void Update()
    {

    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
    
}
