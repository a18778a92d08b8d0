/*
 * Assigns fixed Unity layer numbers to GameObjects, so anything that filters by layer treats them
 * differently. Each static method returns at once on a null object and otherwise overwrites the
 * object's layer. setModel3DDefaultLayer and setModel3DLayerToNotRender can also push the same
 * layer to every descendant.
 */
using UnityEngine;


public class Model3DLayer
{
    ///<summary>
    /// Model3DLayer.setModel3DDefaultLayer(POST.gameObject);//恢复默认层
    /// </summary> 
    /// <param name="_3DGObj">物体</param> 
    public static void setModel3DDefaultLayer(GameObject _3DGObj, bool isMini, bool setSub)
    {
        if (_3DGObj == null)
            return;
        // isMini picks layer 23; otherwise the object goes back to layer 0.
        if (isMini)
            _3DGObj.gameObject.layer = 23;
        else
            _3DGObj.gameObject.layer = 0;

        // The childCount test skips the hierarchy search for objects with no children.
        if (setSub && _3DGObj.transform.childCount > 0)
        {
            // Passing true includes inactive descendants, and the result also holds the root's own
            // Transform, so the root is set twice.
            Transform[] posts = _3DGObj.GetComponentsInChildren<Transform>(true);
            foreach (Transform post in posts)
            {
                if (isMini)
                    post.gameObject.layer = 23;
                else
                    post.gameObject.layer = 0;
            }
        }
    }

    ///<summary>
    /// Model3DLayer.setModel3DLayerToNotRender(POST.gameObject);//设置模型不需要被渲染
    /// </summary> 
    /// <param name="_3DGObj">物体</param> 
    public static void setModel3DLayerToNotRender(GameObject _3DGObj, bool setSub)
    {
        if (_3DGObj == null)
            return;
        _3DGObj.layer = 15;

        if (setSub && _3DGObj.transform.childCount > 0)
        {
            // Unlike the default-layer method, this call omits true, so inactive descendants keep
            // their old layer.
            Transform[] posts = _3DGObj.GetComponentsInChildren<Transform>();
            foreach (Transform post in posts)
            {
                post.gameObject.layer = 15;
            }
        }
    }

    ///<summary>
    /// Model3DLayer.setWall3DLayer(POST.gameObject);//将墙体改为模型层
    /// </summary> 
    public static void setWall3DLayer(GameObject _3DWallGObj)
    {
        if (_3DWallGObj == null)
            return;
        _3DWallGObj.layer = 12;
    }
    ///<summary>
    /// Model3DLayer.setCeilingPartitions(POST.gameObject);//将吊顶改为吊顶层，可显示在墙体之上
    /// </summary> 
    public static void setCeilingPartitions(GameObject _3DGObj)
    {
        if (_3DGObj == null)
            return;
        _3DGObj.layer = 22;
    }
    ///<summary>
    /// Model3DLayer.set2DGObjLayer(POST.gameObject);//将baampong模型（2d）设置为2d层
    /// </summary> 
    public static void set2DGObjLayer(GameObject _2DGObj)
    {
        if (_2DGObj == null)
            return;
        _2DGObj.layer = 20;
    }
}
