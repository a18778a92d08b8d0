/*
 * Confirms removing the loading box: the delete button asks CSencesController to delete it and
 * closes the panel, while the close button only closes it.
 */
using UnityEngine.UI;

public class DeleteLoadingBoxPanel : UIBase
{


    public Button delBtn, closeBtn;

    public override void Init()
    {

        IsPopup = true;
        delBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.DeleteLoadingBoxToU3d();

            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}
