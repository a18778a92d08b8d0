/*
 * Asks whether to save before starting a new design or leaving the app. SetContent opens the
 * dialog with a message and pauses auto-save. Close cancels and resets PCController's click flags,
 * don't-save discards the current data, and save sends a save request first. IsExitPCApp, set by
 * the caller, turns don't-save into ending the process and save into sending only the save
 * request.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新建弹窗界面
/// </summary>
public class NewBuildPanel : UIBase
{
    public Button closeBtn, dontSaveBtn, saveBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // Cancel is the only path in this panel that resumes auto-save.
            AutoSave.beginAutoSaveTime = true;
            IsExitPCApp = false;
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            Close();
        });

        dontSaveBtn.onClick.AddListener(() =>
        {
            if (IsExitPCApp)
            {
                // Ends the process at once, without clearing data.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
                return;
            }
            string returnToScene = "ClearView";
            PCController.saveStatus = 0;
            // The target scene depends on backExitDesign alone here, while the scene reload below
            // also requires fascimlie to be false.
            if (PCController.backExitDesign)
            {
                returnToScene = "QuitUnity";
            }
            CUserInterface.userInterface.fnClearCurrentProgramData(returnToScene);
            Close();

            //只有在从视图设计界面新建的时候才自动回主场景
            if (PCController.backExitDesign && UIBaseManger.GetWindow<TopOpratePanel>().fascimlie == false)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
            }

            if (RenderImageAndVideoController.renderImageAndVideoController != null) {//清空渲染队列
                RenderImageAndVideoController.renderImageAndVideoController.CloseRender(0);
            }
        });

        saveBtn.onClick.AddListener(() =>
        {
            if (IsExitPCApp)
            {
                // While exiting, only the save request is sent: no data is cleared and no scene is
                // loaded.
                SaveDataBaseDto dto = new SaveDataBaseDto(0, 1);
                CUserInterface.userInterface.fnModifySaveDataBase(dto.toJsonStr());
                Close();
                return;
            }
            string returnToScene = "ClearView";
            // Reversed from don't-save: the scene name also needs fascimlie false, while the
            // reload below checks backExitDesign only.
            if (PCController.backExitDesign && UIBaseManger.GetWindow<TopOpratePanel>().fascimlie == false)
            {
                returnToScene = "QuitUnity";
            }
            PCController.saveStatus = 0;
            SaveDataBaseDto dto1 = new SaveDataBaseDto(0, 1);
            // The save request is sent before the data is cleared.
            CUserInterface.userInterface.fnModifySaveDataBase(dto1.toJsonStr());
            CUserInterface.userInterface.fnClearCurrentProgramData(returnToScene);
            if (PCController.backExitDesign)
            {
                UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
            }
            Close();

            if (RenderImageAndVideoController.renderImageAndVideoController != null) {//清空渲染队列
                RenderImageAndVideoController.renderImageAndVideoController.CloseRender(0);
            }
        });
    }

    public bool IsExitPCApp;

    public override void Close()
    {
        // Plays the closing animation instead of calling base.Close.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    public Text text;
    public RectTransform tipRectTransform;

    public void SetContent(string content)
    {
        // Opened with an empty string; the message arrives through content.
        base.Open("");
        AutoSave.beginAutoSaveTime = false;
        text.text = content;
        // Rebuilds the layout at once so the tip box fits the new text in the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tipRectTransform);
    }

    private float elpise;

    
}
