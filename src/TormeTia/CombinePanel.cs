/*
 * A two-button panel: completing calls fnAddGroupOK with an empty string, the other button calls
 * fnOpenOrCloseAddGroup("1"), and both then close the panel.
 */
namespace TormeTia
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CombinePanel : UIBase
    {
        public Button completBtn;
        public Button desBtn;
        public override void Init()
        {
            completBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnAddGroupOK("");
                Close();
            });
            desBtn.onClick.AddListener(() =>
            {
                CSencesController.Instance.fnOpenOrCloseAddGroup("1");
                Close();
            });
        }

        public override void Open(string str)
        {
            // Other open panes and the camera scale panel are closed first, so this panel shows
            // alone.
            UIBaseManger.CloseOpenPane();
            UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
            base.Open(str);
        }

        public override void Close()
        {
            // Both button paths end here, so the manager's Open always runs before this panel
            // hides.
            UIBaseManger.Instance.Open();
            base.Close();
        }
    }
}
