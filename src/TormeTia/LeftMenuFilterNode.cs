/*
 * Holds data for one left-menu filter entry: a name, a type, a linked object and a delete button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TormeTia
{
    public class LeftMenuFilterNode : MonoBehaviour
    {
        /// <summary>
        /// 节点名称
        /// </summary>
        [HideInInspector]
        public string name = "";
        /// <summary>
        /// 物体类型
        /// </summary>
        [HideInInspector]
        public int type;
        /// <summary>
        /// 关联对象
        /// </summary>
        [HideInInspector]
        public GameObject obj;

        public Button DeleteBtn;
    }
}
