// The start's scenes: what the program's three scenes would hold (there are no scene files in the
// repository, so their contents follow shared/START.md §2 and §3, read from the code). Each builder
// creates the scene's objects with their components; the engine stand-in then wires the serialized
// fields as the editor would and wakes the objects. The few fields that must point at one particular
// object the wiring cannot know (a prefab, an object of another name) are set here by hand, each with
// a comment. The tests use this same class, so they run exactly the wiring the start runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ProgramStart
{
    public static class StartScenes
    {
        public const int PersonalIndex = 0;
        public const int HouseLayoutIndex = 1;
        public const int ShellIndex = 2;
        public const string PersonalName = "Scene_Personal";
        public const string HouseLayoutName = "Scene_HouseLayout";
        public const string ShellName = "Scene_Shell";

        /// <summary>Registers the three scenes' builders with the engine stand-in (build indexes 0, 1, 2).</summary>
        public static void Register()
        {
            foreach (var t in new[]
            {
                typeof(PCStart), typeof(UnityToService), typeof(PCController), typeof(PCDatabase), typeof(UnityToPC), typeof(PCExampleClass),
                typeof(LoadingPanel), typeof(IntenetTipPanel), typeof(AlertGlobalTipPanel), typeof(EnterDesign), typeof(UIManger), typeof(SceenSwitchUI),
                typeof(CUserInterface), typeof(UIBaseManger), typeof(HouseUIManger), typeof(MobileUIManager), typeof(GlobalObject), typeof(ChangeDoorWin),
                typeof(InputNumberPanel), typeof(DragImage),
            }) s_SceneClasses.Add(t);
            foreach (var t in s_HouseAnchorClasses) s_SceneClasses.Add(t);
            foreach (var t in s_House3DClasses) s_SceneClasses.Add(t);
            foreach (var t in s_ControllerClasses) s_SceneClasses.Add(t);
            Scenes.Register(PersonalIndex, PersonalName, BuildPersonal);
            Scenes.Register(HouseLayoutIndex, HouseLayoutName, BuildHouseLayout);
            Scenes.Register(ShellIndex, ShellName, BuildShell);
            SceneManager.sceneLoaded += (scene, mode) => LayOut(scene);
            Engine.PrefabBuilt -= LayOutPrefab; Engine.PrefabBuilt += LayOutPrefab;
        }

        /// <summary>Registers the scenes and asks for the first scene (index 0): it loads at the next frame.</summary>
        public static void Boot()
        {
            Register();
            SceneManager.LoadScene(PersonalIndex);
        }

        // ------------------------------------------------------------------ scene 0

        /// <summary>
        /// Scene 0 (Scene_Personal): the start-up singletons (PCStart, which loads the shell scene 2;
        /// UnityToService, PCController, PCDatabase, UnityToPC, PCExampleClass), the global overlays
        /// (LoadingPanel, IntenetTipPanel, EnterDesign), the event system and the
        /// "Canvas" holding UIManger with one child per UIView panel class (closed).
        /// </summary>
        public static void BuildPersonal(Scene scene)
        {
            var main = new GameObject("Main Camera", typeof(Camera));
            main.tag = "MainCamera";
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));

            new GameObject("PCStart", typeof(PCStart));
            new GameObject("UnityToService", typeof(UnityToService));
            new GameObject("PCController", typeof(PCController));
            new GameObject("PCDatabase", typeof(PCDatabase));
            new GameObject("UnityToPC", typeof(UnityToPC));

            // (AlertGlobalTipPanel is made from its Resources prefab when first asked for: no scene copy)
            // the overlays keep themselves with DontDestroyOnLoad, which takes root objects: each is a root canvas
            // (active: their Awake makes them the instances; each hides its own content until asked)
            var loading = Overlay("LoadingPanel", typeof(CanvasGroup), typeof(LoadingPanel)).GetComponent<LoadingPanel>();    // fades its CanvasGroup
            // its view is one object, the background with the picture, caption, progress and cancel button on it:
            // openLoading shows it (mLodingPangelGameObject), closeLoading hides it (BG)
            AddParts(loading.gameObject, "BG:Image", "BG/image:Image", "BG/titleMsg:Text", "BG/tipImage:Image", "BG/slider:Slider", "BG/LoadingProgress:Text", "BG/cancel3dBtn:Image,Button");
            loading.BG = loading.transform.Find("BG").GetComponent<Image>();
            loading.mLodingPangelGameObject = loading.BG.gameObject;
            foreach (var part in new[] { "image", "titleMsg", "tipImage", "slider", "LoadingProgress", "cancel3dBtn" })
                SetField(loading, part, loading.BG.transform.Find(part).gameObject.GetComponent(typeof(LoadingPanel).GetField(part).FieldType));
            // the network banner's texts lie on its background, shown only while the network is down (CheckState)
            var tip = Overlay("IntenetTipPanel", typeof(IntenetTipPanel)).GetComponent<IntenetTipPanel>();
            Nest(tip, "internetTipMsg", "BG/internetTipMsg:Text");
            Nest(tip, "text", "BG/text:Text");
            Overlay("EnterDesign", typeof(EnterDesign));

            var canvas = UICanvas("Canvas");
            var manager = UIChild(canvas.transform, "UIManger");
            // the manager wakes before its panels (components wake in the order they were added): its
            // Awake registers and Inits them before their own OnEnable refreshes what Init made
            manager.AddComponent<UIManger>();
            var views = new Dictionary<Type, Component>();
            // the panels are active in the scene, as UIManger.Start's CloseAll (first open) implies: their Init
            // looks up children that only active objects return (GetComponentInChildren<Text>()). On a later load (home
            // from a design: the kept singletons live on) no CloseAll runs first: the scene holds them hidden, so the start
            // hides them as the scene has loaded (LayOut), after UIManger.Awake has Init them, and the manager opens the home
            s_PanelsHidden = PCStart.Instance != null;
            // child order is registration order: panels whose Init looks up another panel come after it
            // (CustomDetailsPanel.Init subscribes to PersonHomePanel), so the home panel comes first
            var viewTypes = PanelTypes(typeof(UIView));
            viewTypes.Remove(typeof(PersonHomePanel));
            viewTypes.Insert(0, typeof(PersonHomePanel));
            // the slider puzzle pops up over the sign-in forms that ask for it (later siblings are drawn on top)
            viewTypes.Remove(typeof(GetPermissionPanel));
            viewTypes.Insert(viewTypes.Count - 1, typeof(GetPermissionPanel));
            // and each panel opened from an open one after it: a product's details over the photo search's results, its 3D view
            // and the new-product form (its edit) over the details, the category picker (CatBtn), the photos' viewer and the
            // series' deletion over the form, the new-client form over the client picker (AddBtn), the QR card over the
            // sign-in, the licence form over the account's data
            var opened = new[] { typeof(SingleDetailItem), typeof(ProductShow3DPanel), typeof(CreateProductPanel), typeof(CategorySelectPanel), typeof(ShowImagesPanel),
                typeof(DeleteSeriesProductPanel), typeof(CreateCustomPanel), typeof(ShowCyleLixQRPanel), typeof(AddLicencePanel) };
            var openers = new[] { typeof(SingleProductScanImagePanel), typeof(SingleDetailItem), typeof(SingleDetailItem), typeof(CreateProductPanel), typeof(CreateProductPanel),
                typeof(CreateProductPanel), typeof(SingleSelectCustomerPanel), typeof(SignInPanel), typeof(CustomerDataInfoPanel) };
            for (int i = 0; i < opened.Length; i++)
            {
                viewTypes.Remove(opened[i]);
                viewTypes.Insert(viewTypes.IndexOf(openers[i]) + 1, opened[i]);
            }
            foreach (var t in viewTypes) views[t] = Panel(manager.transform, t, true);
            views[typeof(PersonSoluionPanel)] = views[typeof(PersonHomePanel)].gameObject.GetComponentInChildren<PersonSoluionPanel>(true);

            // prefabs that panels instantiate and read by child path (the wiring makes empty objects for
            // GameObject fields; these hold the parts the code looks up)
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            Prefabs(prefabs, views, s_PersonalPrefabs);

            // the slider puzzle (GetPermissionPanel.ctr): GetPermissionCtl reads its slider's value in its own
            // drag handlers, so it sits on the slider's object (the slider takes the drag first); the picture
            // and the piece's copy of it are Images (SetValue puts the chosen sprite on both)
            // the client details' "no records" text sits in its picture box (NoRecordsMessage shows, hides and paints its parent)
            AddParts(views[typeof(CustomDetailsPanel)].gameObject, "NoRecordBox:Image");
            Nest(views[typeof(CustomDetailsPanel)], "noRecordText", "NoRecordBox/noRecordText:Text");
            // the client's edit inputs show only in edit mode (State true): hidden in the scene
            foreach (var part in new[] { "customnameInput:InputField", "telephoneInput:InputField", "customTypeDropDown:Dropdown" })
            {
                string input = part.Substring(0, part.IndexOf(':'));
                Nest(views[typeof(CustomDetailsPanel)], input, part);
                views[typeof(CustomDetailsPanel)].transform.Find(input).gameObject.SetActive(false);
            }

            // the product details' price table clones its rows from a Text, the first under detailParent (PriceDetailNode keeps child 0 as the template)
            var priceCell = prefabs.transform.Find("SingleDetailItem.priceCellPrefab");
            priceCell.GetComponent<PriceDetailNode>().txtPrefab = priceCell.Find("detailParent/txtPrefab").gameObject;
            // the product details' order count sits in its badge (shown and hidden as the badge's parent)
            Nest(views[typeof(SingleDetailItem)], "orderNumberText", "OrderBadge/orderNumberText:Text");
            // the new-product form's add-brand / add-series inputs and the ABC category button sit in rows of their own
            Nest(views[typeof(CreateProductPanel)], "BrandAddInput", "BrandAddRow/BrandAddInput:InputField");
            Nest(views[typeof(CreateProductPanel)], "SeriesAddInput", "SeriesAddRow/SeriesAddInput:InputField");
            Nest(views[typeof(CreateProductPanel)], "abcCatBtn", "CatRows/AbcCatRow/abcCatBtn:Button");
            // the lists that the code fills while running are layout groups, as in the prefabs: the new-product form's
            // choices (the clones made at a list's place are laid out as it changes), the category picker's menu (blocks of
            // rows, an entry beside the other in a row), the product filter's choices, which lie in its pop-ups (shown by its
            // buttons, ShowHidePop; the category pop-up is its menu, which hides itself, CategorySelectPop.Close), and the home
            // product list's tiles (a tile's 224 px picture overlaps its neighbours' edges, not their middles)
            foreach (var list in new[] { "abcCatPopContent", "ColorPopContent", "MatPopContent", "BrandPopContent", "SeriesPopContent" })
                Nest(views[typeof(CreateProductPanel)], list, list + ":GridLayoutGroup");
            Nest(views[typeof(CategorySelectPanel)], "Content", "Content:VerticalLayoutGroup");
            foreach (var list in new[] { "Color", "Mat", "Brand", "Series" })
                Nest(views[typeof(SingleProductFilter)], list + "Content", list + "Pop/" + list + "Content:GridLayoutGroup");
            Nest(views[typeof(SingleProductFilter)], "CatePopCtl", "CatePop:CategorySelectPop");
            Nest(views[typeof(ShowSingleProduct)], "productSummariesParent", "productSummariesParent:GridLayoutGroup");
            ((ShowSingleProduct)views[typeof(ShowSingleProduct)]).productSummariesParent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(120, 120);
            // a tile's picture (224 px, more than its tile) shows through its mask, which clips its clicks: it covers no button of its own or its neighbours'
            foreach (var tile in new[] { "ShowSingleProduct", "SingleProductScanImagePanel" })
                prefabs.transform.Find(tile + ".productSummariesPrefab/MaskImage/contentImage").GetComponent<RawImage>().raycastTarget = false;

            // CreateCustomPanel finds the client picker beside it by its object's name
            views[typeof(SingleSelectCustomerPanel)].gameObject.name = "MyCustomPanel";

            // the home panel's poster toggles sit each in its row of a group: VersionChangeState hides the rows
            // (toggle.transform.parent) and rebuilds the group's layout (parent.parent)
            var home = views[typeof(PersonHomePanel)];
            // the product list with its filter and the design store lie in the home's product and designs pages
            // (the home opens them with its own page and slides the pages in and out of the window)
            views[typeof(ShowSingleProduct)].transform.SetParent(home.transform.Find("ProductPanel"), false);
            views[typeof(SingleProductFilter)].transform.SetParent(home.transform.Find("ProductPanel"), false);
            views[typeof(SolutionStorePanel)].transform.SetParent(home.transform.Find("SolutionPanel"), false);
            // and the home tab's own pages (clients, basic data, designs) in its page, which the other tabs slide away
            foreach (var page in new[] { "basicGameObject", "clientInfoGameObject", "personSolutionGameObject" })
            {
                home.transform.Find(page).SetParent(home.transform.Find("HomePanel"), false);
                SetField(home, page, home.transform.Find("HomePanel/" + page).gameObject);
            }
            // the other lists that the code fills with clones of a template while running are grids of cells as big as the template
            // (100 px: its parts fill it, so a clone's parts fill its cell); the clients' list lies in the clients page
            Nest(home, "viewParent", "HomePanel/clientInfoGameObject/viewParent:GridLayoutGroup");
            foreach (var list in new[] { "ActivityPanel.parent", "CreateProductPanel.PhotoContent", "CustomDetailsPanel.solutionParent", "CustomDetailsPanel.renderParent",
                "CustomDetailsPanel.quotationParent", "CustomerDataInfoPanel.CompanyLicenceContent", "DeleteSeriesProductPanel.Content", "EditQuotationRemarkPanel.RemarkContent",
                "EditQuotationRemarkPanel.PaymentContent", "HouseAuditPanel.SolutionsParent", "SaveWithSolutionPanel.content", "ShowImagesPanel.ContTrans",
                "SingleProductScanImagePanel.productSummariesParent", "SingleSelectCustomerPanel.viewParent", "SolutionStorePanel.SolutionsParent", "PersonSoluionPanel.solutionParent" })
                Nest(views.Values.First(v => v.GetType().Name == list.Split('.')[0]), list.Split('.')[1], list.Split('.')[1] + ":GridLayoutGroup");
            // the photo viewer's thumbnails are one group (OpenPhotoDetail puts each in ContTrans's): the one turned on turns the others off;
            // they stand in a column of 280 x 211 cells (RightSize) 218 apart, as the page buttons move ContTrans (218 up a page), right of the
            // big picture (1100 x 825, LeftSize), in a viewport that clips those paged above it: ContTrans's top at the viewport's, where the
            // chosen one shows; the viewer's buttons in a row below the picture; its page buttons, the previous page's on the window's left,
            // the next's on its right
            var viewer = (ShowImagesPanel)views[typeof(ShowImagesPanel)];
            viewer.ContTrans.gameObject.AddComponent<ToggleGroup>();
            AddParts(viewer.gameObject, "Viewport:Image,Mask");
            var thumbnails = (RectTransform)viewer.transform.Find("Viewport");
            thumbnails.SetAsFirstSibling();
            thumbnails.pivot = ((RectTransform)viewer.ContTrans).pivot = new Vector2(0.5f, 1);
            Place(thumbnails, new float[] { 1, 1, 1, 1, 280, 872, -250, -20 });
            viewer.ContTrans.SetParent(thumbnails, false);
            Place(viewer.ContTrans, new float[] { 0.5f, 1, 0.5f, 1, 280, 872, 0, 0 });
            viewer.ContTrans.GetComponent<GridLayoutGroup>().cellSize = new Vector2(280, 211);
            viewer.ContTrans.GetComponent<GridLayoutGroup>().spacing = new Vector2(0, 7);
            ((RectTransform)viewer.RightImagePrefab.transform.Find("Image")).sizeDelta = new Vector2(280, 211);
            Nest(viewer, "Image", "Image:RawImage");
            Place(viewer.Image.transform, new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 1100, 825, -145, 40 });
            var viewerButtons = new[] { "CloseBtn", "BiggerBtn", "DeleteBtn", "SetMainBtn" };
            for (int i = 0; i < viewerButtons.Length; i++)
            {
                Nest(viewer, viewerButtons[i], viewerButtons[i] + ":Button");
                Place(viewer.transform.Find(viewerButtons[i]), new[] { 0.5f, 0, 0.5f, 0, 160, 60, -145 + (i - 1.5f) * 180, 50 });
            }
            Nest(viewer, "LeftBtn", "LeftBtn:Image,Button");
            Nest(viewer, "RightBtn", "RightBtn:Image,Button");
            Place(viewer.LeftBtn.transform, new[] { 0, 0.75f, 0, 0.75f, 100, 100, 50, 0 });
            Place(viewer.RightBtn.transform, new[] { 1, 0.75f, 1, 0.75f, 100, 100, -50, 0 });
            Nest(home, "PhotoBrandTog", "Posters/PhotoRow/PhotoBrandTog:Toggle");
            Nest(home, "DesignBrandTog", "Posters/DesignRow/DesignBrandTog:Toggle");
            Nest(home, "ShopBrandTog", "Posters/ShopRow/ShopBrandTog:Toggle");
            Nest(home, "NoPriceTog", "Posters/PriceRow/NoPriceTog:Toggle");
            // the home's four tabs are one group, the home tab on: a tab turned on turns the others off (the code goes back home by turning selfBtn on)
            var homeTabs = home.gameObject.AddComponent<ToggleGroup>();
            foreach (var tab in new[] { "SolutionStoreBtn", "singleItemBtn", "selfBtn", "designBtn" })
            {
                Nest(home, tab, tab + ":Toggle");
                ((Toggle)home.GetType().GetField(tab).GetValue(home)).group = homeTabs;
            }
            ((PersonHomePanel)home).selfBtn.isOn = true;
            // the range switch's buttons and captions sit in its container (an owner's home hides the container)
            Nest(home, "VersionChangeBtn", "civeAndOfficeGame/VersionChangeBtn:Button");
            Nest(home, "VersionChangeBtn2", "civeAndOfficeGame/VersionChangeBtn2:Button");
            Nest(home, "CiveText", "civeAndOfficeGame/CiveText:Text");
            Nest(home, "OfficeText", "civeAndOfficeGame/OfficeText:Text");
            ((PersonHomePanel)home).CiveText.raycastTarget = ((PersonHomePanel)home).OfficeText.raycastTarget = false;   // the knob slides over the captions (DOLocalMove ±30)

            // (its piece, MaskSquareTrans, which SetValue puts the picture's copy in, lies in MaskTrans, which the drag moves; the fail
            // and success tips show only after a drag, ShowTip)
            var puzzle = UIChild(views[typeof(GetPermissionPanel)].transform, "ctr");
            AddParts(puzzle, "PhotoTrans:Image", "PhotoSquare:Image", "MaskPhotoTrans:Image", "FailTipTrans", "SucessTipTrans", "SuceessPanelTrans");
            foreach (var message in new[] { "FailTipTrans", "SucessTipTrans", "SuceessPanelTrans" }) puzzle.transform.Find(message).gameObject.SetActive(false);
            var slider = puzzle.AddComponent<Slider>();
            puzzle.AddComponent<GetPermissionCtl>().DragSlider = slider;
            Nest(puzzle.GetComponent<GetPermissionCtl>(), "MaskSquareTrans", "MaskTrans/MaskSquareTrans:Image");

            // the identity chooser's options: objects named after the identity's number (CustomerIdentity:
            // 1 owner, 2 home, 3 factory, 4 dealer), each with its selection mask
            var chooser = (CustomerIdentityPanel)views[typeof(CustomerIdentityPanel)];
            for (int id = 1; id <= 4; id++)
            {
                AddParts(chooser.gameObject, "ContentFirst/" + id + ":Image", "ContentFirst/" + id + "/Mask:Image");
                chooser.initGame.Add(chooser.transform.Find("ContentFirst/" + id).gameObject);
            }

            // the licence form: the code field sits in its own row (the "have a code" toggle shows and hides
            // the field's parent), the factory's details in NoTogPar; the two toggles are one group
            var licence = (AddLicencePanel)views[typeof(AddLicencePanel)];
            AddParts(licence.gameObject, "LicenceRow/LicenceInputField:InputField", "NoTogPar/FacNameInputField:InputField",
                "NoTogPar/NameInputField:InputField", "NoTogPar/PhoneNumberInputField:InputField", "Toggles:ToggleGroup", "Toggles/HasTog:Toggle", "Toggles/NoTog:Toggle");
            licence.LicenceInputField = licence.transform.Find("LicenceRow/LicenceInputField").GetComponent<InputField>();
            licence.FacNameInputField = licence.transform.Find("NoTogPar/FacNameInputField").GetComponent<InputField>();
            licence.NameInputField = licence.transform.Find("NoTogPar/NameInputField").GetComponent<InputField>();
            licence.PhoneNumberInputField = licence.transform.Find("NoTogPar/PhoneNumberInputField").GetComponent<InputField>();
            licence.HasTog = licence.transform.Find("Toggles/HasTog").GetComponent<Toggle>();
            licence.NoTog = licence.transform.Find("Toggles/NoTog").GetComponent<Toggle>();
            licence.HasTog.group = licence.NoTog.group = licence.transform.Find("Toggles").GetComponent<ToggleGroup>();

            // the profile's licence switch: its code field sits in its own row (shown and hidden as the field's parent)
            var profile = (CustomerDataInfoPanel)views[typeof(CustomerDataInfoPanel)];
            AddParts(profile.gameObject, "ChangeLicenseRow/ChangeLicenseField:InputField");
            profile.ChangeLicenseField = profile.transform.Find("ChangeLicenseRow/ChangeLicenseField").GetComponent<InputField>();
            Nest(profile, "ChangeLicenseConfirm", "ChangeLicenseRow/ChangeLicenseConfirm:Button");
            Nest(profile, "ChangeLicenseCancel", "ChangeLicenseRow/ChangeLicenseCancel:Button");
            // its second "add a licence" button sits in the box shown while there is no licence (shown and hidden as the button's parent)
            Nest(profile, "AddLicenceBtn2", "NoLicenceBox/AddLicenceBtn2:Button");

            // the update panel: the notice in a box of its own (hidden, as the text's parent, when the download
            // starts), the download button in the check part, the progress in the download part
            var update = views[typeof(UpdatePanel)];
            Nest(update, "AlertText", "AlertBox/AlertText:Text");
            Nest(update, "DownLoadButton", "CheckPar/DownLoadButton:Button");
            foreach (var part in new[] { "ProcessSlider:Slider", "ProcessText:Text", "SpeedText:Text", "TotalText:Text" })
                Nest(update, part.Substring(0, part.IndexOf(':')), "DownLoadPar/" + part);

            // the render-coin account: its three record lists (buy 1, use 2, earn 3) in the scroll view, each with its
            // "no records" picture and caption and its row template (columns "1", "2", "3"); the three tabs are one group
            var coins = (RenderMangerPanel)views[typeof(RenderMangerPanel)];
            AddParts(coins.gameObject, "Scroll:ScrollRect", "Tabs:ToggleGroup");
            coins.Scroll = coins.transform.Find("Scroll").GetComponent<ScrollRect>();
            var row = UIChild(prefabs.transform, "RenderMangerContentView.textPerfab");
            AddParts(row, "1:Text", "2:Text", "3:Text");
            var lists = new List<RenderMangerContentView>();
            foreach (var list in new[] { "BuyView", "UseView", "EarnView" })
            {
                var view = UIChild(coins.Scroll.transform.Find("Viewport"), list);
                AddParts(view, "txtNoRecords:Image", "txtNoRecords/Text:Text");
                var v = view.AddComponent<RenderMangerContentView>();
                v.Type = lists.Count + 1;
                v.txtNoRecords = view.transform.Find("txtNoRecords").gameObject;
                v.textPerfab = row;
                lists.Add(v);
            }
            coins.views = lists.ToArray();
            var tabs = coins.transform.Find("Tabs").GetComponent<ToggleGroup>();
            foreach (var tab in new[] { "buyRdToggle", "useRdToggle", "earnRdToggle" })
            {
                Nest(coins, tab, "Tabs/" + tab + ":Toggle");
                ((Toggle)coins.GetType().GetField(tab).GetValue(coins)).group = tabs;
            }

            // the designs list's delete button (its Inspector calls ClickDelect: first click starts choosing, the next deletes the chosen)
            var designs = (PersonSoluionPanel)views[typeof(PersonSoluionPanel)];
            AddParts(designs.gameObject, "DelectBtn:Button");
            Bind(designs.transform.Find("DelectBtn").GetComponent<Button>(), designs, "ClickDelect");
            // a design item's selection marker is a button choosing the design for deleting
            var item = prefabs.transform.Find("PersonSoluionPanel.solutionPrefab");
            AddParts(item.gameObject, "selectImage:Image,Button");
            item.GetComponent<SolutionButtonNode>().selectImage = item.Find("selectImage").GetComponent<Image>();
            item.Find("selectImage").gameObject.SetActive(false);     // shown while choosing
            Bind(item.Find("selectImage").GetComponent<Button>(), item.GetComponent<SolutionButtonNode>(), "ClickSelect");

            AddProgramParts(scene.GetRootGameObjects());
            NestPagers(scene.GetRootGameObjects());
            // the catalogue filter's category menu (CategorySelectPop) builds from templates into its list (a column of blocks): a
            // column (its spacing set in code), a row, the row's title and a category toggle with its caption
            foreach (var pop in views[typeof(SingleProductFilter)].GetComponentsInChildren<CategorySelectPop>(true))
            {
                Nest(pop, "Content", "Content:VerticalLayoutGroup");
                pop.Level1ContentPrefab = Template(prefabs, "CategorySelectPop.Level1ContentPrefab", null, ":VerticalLayoutGroup");
                pop.Level2ContentPrefab = Template(prefabs, "CategorySelectPop.Level2ContentPrefab", null, ":HorizontalLayoutGroup");
                pop.TitlecategoryPrefab = Template(prefabs, "CategorySelectPop.TitlecategoryPrefab", null, "Text:Text");
                pop.categoryPrefab = Template(prefabs, "CategorySelectPop.categoryPrefab", null, ":Toggle");
            }
            // the slider puzzle's pictures (art the repository does not hold): one blank picture
            foreach (var r in scene.GetRootGameObjects())
                foreach (var ctl in r.GetComponentsInChildren<GetPermissionCtl>(true))
                    if (ctl.images.Count == 0) ctl.images.Add(BlankSprite("puzzle"));

            // the crash handler (it hooks the log in OnEnable): last to wake
            new GameObject("PCExampleClass", typeof(PCExampleClass));
        }

        // ------------------------------------------------------------------ scene 2

        /// <summary>
        /// Scene 2 (the shell, loaded additively by PCStart and never unloaded): SceenSwitchUI, the fade
        /// overlay of scene switches, on a canvas of its own with its CanvasGroup "UI" (transparent) and
        /// its camera (off until a switch).
        /// </summary>
        public static void BuildShell(Scene scene)
        {
            var canvas = UICanvas("SceenSwitchCanvas");
            canvas.GetComponent<Canvas>().sortingOrder = -1;
            var ui = UIChild(canvas.transform, "UI");
            Place(ui.transform, s_Fill);     // it covers the window while it fades (its raycasts blocked during a switch)
            var group = ui.AddComponent<CanvasGroup>();
            group.alpha = 0f;
            group.blocksRaycasts = false;
            ui.AddComponent<Image>();
            var cam = new GameObject("SwitchCamera", typeof(Camera));
            cam.transform.SetParent(canvas.transform, false);
            cam.SetActive(false);
            var sw = canvas.AddComponent<SceenSwitchUI>();
            // the fields name objects that the wiring would make as children "UI" and "camera"; they are these
            sw.UI = group;
            sw.camera = cam.GetComponent<Camera>();
        }

        // ------------------------------------------------------------------ scene 1

        /// <summary>
        /// Scene 1 (Scene_HouseLayout), the design scene: the engine bridge CUserInterface (first, so it
        /// wakes before DrawRoomScript's sceneLoaded handler sends commands), "HouseAnchor" (DrawRoomScript,
        /// CHouse2D and the 2D drawing singletons), "CHouse3D" (CHouse3D and the 3D singletons), the scene
        /// controllers (CSencesController …), GlobalObject, "PCCanvas" with UIBaseManger and one child per
        /// UIBase panel class, HouseUIManger and InputNumberPanel, "MobileCanvas" (MobileUIManager),
        /// "Initial" (ChangeDoorWin), "mapBG", "Title", "3DDragArrowNumber" and the cameras.
        /// </summary>
        public static void BuildHouseLayout(Scene scene)
        {
            new GameObject("CUserInterface", typeof(CUserInterface));
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));

            // cameras: the 3D view (main camera, orbited by TBOrbit) and the 2D plan view
            var cam3D = new GameObject("Camera3D", typeof(Camera), typeof(TBOrbit), typeof(PinchRecognizer));   // pinch zoom (render panels toggle it)
            cam3D.tag = "MainCamera";
            var cam2D = new GameObject("Camera2D", typeof(Camera));
            var cam3DTarget = new GameObject("Camera3DTarget");

            // the plan (HouseAnchor, which is also DrawRoomScript.houseParent) lies in the 2D camera, as the code
            // places it (camera2D.InverseTransformPoint) and puts it back there after a zoom (SlidersetCur2DDisplayScaleEnd)
            var houseAnchor = new GameObject("HouseAnchor");
            houseAnchor.transform.SetParent(cam2D.transform, false);
            foreach (var t in s_HouseAnchorClasses) houseAnchor.AddComponent(t);
            // the scene works room by room with the product catalogue (UIBaseManger opens the left menu and the
            // bottom-right panel outside HomeMode)
            houseAnchor.GetComponent<DrawRoomScript>().AppCurrentMode = AppMode.RoomMode;
            // the plan holds the handle shown on the chosen product (Arrow2D, placed in plan units): colliders that
            // the plan's drag picks by tag and name: the centre box ("2DArrowCenterBox") moves the product freely,
            // the up and right arrows ("2DArrow", "UP" and "Right") along their axis, and below them the turn handle
            // "Rotation" turns it (a group about its node); DrawRoomScript finds the up arrow as "Up", holding its "UP"
            houseAnchor.GetComponent<DrawRoomScript>().houseParent = houseAnchor;
            var arrow2D = new GameObject("Arrow2D");
            arrow2D.transform.SetParent(houseAnchor.transform, false);
            var up = new GameObject("Up");
            up.transform.SetParent(arrow2D.transform, false);
            up.transform.localPosition = new Vector3(0, 120, 0);
            foreach (var (name, parent, x, y, tag) in new[] { ("Box", arrow2D, 0, 0, "2DArrowCenterBox"), ("Right", arrow2D, 120, 0, "2DArrow"),
                ("UP", up, 0, 0, "2DArrow"), ("Rotation", arrow2D, 0, -120, "2DArrow") })
            {
                var part = new GameObject(name, typeof(BoxCollider));
                part.transform.SetParent(parent.transform, false);
                part.transform.localPosition = new Vector3(x, y, 0);
                part.GetComponent<BoxCollider>().size = new Vector3(100, 100, 10);
                part.tag = tag;
            }
            arrow2D.SetActive(false);
            houseAnchor.GetComponent<DrawRoomScript>().Arrow2D = arrow2D;
            // the loading box's prefab (CHouse2D.ga2DBox) holds its picture as its first child
            var loadingBox = new GameObject("ga2DBox");
            loadingBox.transform.SetParent(houseAnchor.transform, false);
            new GameObject("Box").transform.SetParent(loadingBox.transform, false);
            houseAnchor.GetComponent<CHouse2D>().ga2DBox = loadingBox;
            // the CAD drawing's holder lies in the plan under the name DXFToCyleLix looks for ("CADParent")
            var cadParent = new GameObject("CADParent", typeof(GoView));
            cadParent.transform.SetParent(houseAnchor.transform, false);
            houseAnchor.GetComponent<DrawRoomScript>().CADParentGObj = cadParent.GetComponent<GoView>();
            // the zoom pivot: an object of its own in the 2D camera that the plan's anchor is put under while the scale slider zooms
            houseAnchor.GetComponent<DrawRoomScript>().houseAnParent = new GameObject("HouseAnParent").transform;
            houseAnchor.GetComponent<DrawRoomScript>().houseAnParent.SetParent(cam2D.transform, false);

            var house3D = new GameObject("CHouse3D");
            foreach (var t in s_House3DClasses) house3D.AddComponent(t);

            var controller = new GameObject("SencesController");
            foreach (var t in s_ControllerClasses) controller.AddComponent(t);

            new GameObject("Initial", typeof(ChangeDoorWin));

            // PCCanvas: the desktop UI of the design scene
            var pcCanvas = UICanvas("PCCanvas");
            var baseManager = UIChild(pcCanvas.transform, "UIBaseManger");
            var panels = new Dictionary<Type, Component>();
            var separate = new HashSet<Type> { typeof(NewBuildPanel) };
            // a panel opened from an open one comes after it (later siblings are drawn on top): the picture library, the new
            // light package and its light setting over the render panels (the video's comes after the picture's), the sun's
            // panel (a double click on the sun) over the light setting, the border point's panel over the border's, the
            // model's parts over the material editor
            var panelTypes = PanelTypes(typeof(UIBase));
            var opened = new[] { typeof(PictureLibraryPanel), typeof(RenderCreateLightPanel), typeof(RenderImageLightSettingPanel), typeof(ClickSunPanel),
                typeof(ClickBoDaXianPointPanel), typeof(ChangeMatNodePanel) };
            var openers = new[] { typeof(RenderVideoPanel), typeof(RenderVideoPanel), typeof(RenderCreateLightPanel), typeof(RenderImageLightSettingPanel),
                typeof(ClickShowBoDaXianPanel), typeof(TormeTia.ChangeMatPanel) };
            for (int i = 0; i < opened.Length; i++)
            {
                panelTypes.Remove(opened[i]);
                panelTypes.Insert(panelTypes.IndexOf(openers[i]) + 1, opened[i]);
            }
            foreach (var t in panelTypes)
                if (!separate.Contains(t)) panels[t] = Panel(baseManager.transform, t, true);
            // the CAD download opens over the picture panels made under PCCanvas while running (ClickPhotoPanel,
            // ChangePhotoBigShowPanel): it is drawn on a canvas of its own, sorted over the design's
            var cadCanvas = panels[typeof(CADCommitAndDownloadPanel)].gameObject.AddComponent<Canvas>();
            cadCanvas.overrideSorting = true;
            cadCanvas.sortingOrder = 1;
            cadCanvas.gameObject.AddComponent<GraphicRaycaster>();
            Component leftMenu;
            if (panels.TryGetValue(typeof(LeftMenuManger), out leftMenu))
            {
                foreach (var t in PanelTypes(typeof(LeftSingleBase))) panels[t] = Panel(leftMenu.transform, t, true);
                // the menu's three columns and the button prefab of each (column 0: with mask and Image1); the columns
                // stack the entries made into them, the product list lays its tiles out in rows
                var lm = (LeftMenuManger)leftMenu;
                lm.contentArr = new GameObject[3];
                for (int i = 0; i < 3; i++) lm.contentArr[i] = UIChild(leftMenu.transform, "Content" + i);
                foreach (var column in lm.contentArr) column.AddComponent<VerticalLayoutGroup>();
                AddParts(leftMenu.gameObject, "ProductParent:GridLayoutGroup");
                // the filter's titles and lists of choices lie in its pane, which shows over the product list (drawn after it)
                Nest(leftMenu, "filtParent", "filterPanel/filtParent:VerticalLayoutGroup");
                leftMenu.transform.Find("filterPanel").SetAsLastSibling();
                leftMenu.transform.Find("ProductParent").GetComponent<GridLayoutGroup>().cellSize = new Vector2(102, 102);   // a tile's 156 px picture overlaps its neighbours' edges, not their middles
            }
            // the top bar's 2D tools (the drawing ones in their group) and 3D tools lie in the two groups it shows one
            // at a time (Is3DState, goto3DReloadView); the design starts in 2D
            var top = panels[typeof(TopOpratePanel)];
            foreach (var f in typeof(TopOpratePanel).GetFields())
            {
                string group = f.Name.StartsWith("draw") ? "planGame/DrawGroup"
                    : f.Name.StartsWith("plane") || f.Name == "lastBtn" || f.Name == "nextBtn" || f.Name == "DrawGroup" || f.Name == "select2DLockText" ? "planGame"
                    : f.Name.StartsWith("world") && f.Name != "worldGame" || f.Name.StartsWith("_3d") || f.Name == "select3DLockText" ? "worldGame" : null;
                if (group == null) continue;
                AddParts(top.gameObject, group);
                var holder = top.transform.Find(group);
                if (top.transform.Find(f.Name) != null) top.transform.Find(f.Name).SetParent(holder, false);
                AddParts(holder.gameObject, f.Name + (f.FieldType == typeof(GameObject) ? "" : ":" + f.FieldType.Name));
                var part = holder.Find(f.Name).gameObject;
                f.SetValue(top, f.FieldType == typeof(GameObject) ? (object)part : part.GetComponent(f.FieldType));
            }
            top.transform.Find("worldGame").gameObject.SetActive(false);
            var uiBaseManger = baseManager.AddComponent<UIBaseManger>();
            // UIBaseManger registers NewBulidTipPanel by hand because it is not among its children (its
            // field's type is UIBase, which the wiring would point at any panel): the new-build tip panel
            var newBuild = Panel(pcCanvas.transform, typeof(NewBuildPanel), false);
            // the question's text and buttons lie in its box (UiappearAnmiEvent's Panel, sliding in and out, over its background BG), the
            // tip box that SetContent fits to the text
            AddParts(newBuild.gameObject, "BG:Image", "Panel:Image");
            foreach (var part in new[] { "text=Panel/text:Text", "closeBtn=Panel/closeBtn:Button", "dontSaveBtn=Panel/dontSaveBtn:Button", "saveBtn=Panel/saveBtn:Button", "tipRectTransform=Panel:RectTransform" })
                Nest(newBuild, part.Split('=')[0], part.Split('=')[1]);
            uiBaseManger.NewBulidTipPanel = (UIBase)newBuild;

            var numberPanel = UIChild(pcCanvas.transform, "InputNumberPanel");   // found as PCCanvas/InputNumberPanel
            AddParts(numberPanel, "facText:Text");                              // its prompt (a Text the panel words)
            var digits = new[] { "oneBtn", "twoBtn", "threeBtn", "fourBtn", "fiveBtn", "sixBtn", "sevenBtn", "eightBtn", "nineBtn", "zeroBtn" };
            foreach (var digit in digits) AddParts(numberPanel, digit + ":Button");
            var pad = numberPanel.AddComponent<InputNumberPanel>();
            // the digit buttons' Inspector calls: NumberClick with their digit; the panel is hidden until Open shows it
            for (int i = 0; i < digits.Length; i++) Bind(numberPanel.transform.Find(digits[i]).GetComponent<Button>(), pad, "NumberClick", ((i + 1) % 10).ToString());
            numberPanel.SetActive(false);
            var dragImage = UIChild(pcCanvas.transform, "DragImage");
            AddParts(dragImage, s_FieldParts["DragImage"]);
            dragImage.transform.Find("dragimage").gameObject.SetActive(false);   // shown while a tile is dragged (ShowItem/Hide)
            var drag = dragImage.AddComponent<DragImage>();
            // its buttons and hint are those on the picture (Hide hides them with it; the wiring would make them beside it)
            var picture = dragImage.transform.Find("dragimage");
            drag.buyBtn = picture.Find("buyBtn").GetComponent<Button>();
            drag.cancelBtn = picture.Find("cancelBtn").GetComponent<Button>();
            drag.alertGObj = picture.Find("alertGObj").gameObject;
            drag.alertText = drag.alertGObj.transform.Find("alertText").GetComponent<Text>();
            drag.alertArrowGObj = drag.alertGObj.transform.Find("alertArrowGObj").gameObject;
            // the map's backdrop and caption in the corner lie over the top bar without catching its clicks
            UIChild(pcCanvas.transform, "mapBG").AddComponent<Image>().raycastTarget = false;
            UIChild(pcCanvas.transform, "Title").AddComponent<Text>().raycastTarget = false;
            UIChild(pcCanvas.transform, "3DDragArrowNumber").AddComponent<Text>().transform.position = new Vector3(-1000000, 0, 0);   // parked off screen until a drag shows it (My3DDragArrow)

            var houseUI = UIChild(pcCanvas.transform, "HouseUIManger");
            var rightParent = UIChild(pcCanvas.transform, "RightParent");
            var hum = houseUI.AddComponent<HouseUIManger>();
            // HouseUIManger.parent is the canvas itself (Awake reads its CanvasScaler); rightParent a right-hand holder
            hum.parent = pcCanvas.transform;
            hum.rightParent = rightParent.transform;
            // its [SerializeField] GameObject fields are prefabs that it instantiates under parent: templates
            // kept under an inactive root (assets are not active in the scene), each holding its panel class
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            Prefabs(prefabs, panels, s_DesignPrefabs);
            // the material editor: a chosen sub-category turns itself off as it opens its materials; its four
            // material lists (ChangeMatPageCtl, one a panel) make their items from a button with the material's name
            var matPanel = panels[typeof(TormeTia.ChangeMatPanel)];
            matPanel.transform.Find("MatCateSubContentTrans").GetComponent<ToggleGroup>().allowSwitchOff = true;
            var matItem = UIChild(prefabs.transform, "ChangeMatPageCtl.itemPrefab");
            matItem.AddComponent<Image>();
            matItem.AddComponent<Button>();
            AddParts(matItem, "Text:Text");
            foreach (var list in new[] { "MatsPanel/MatPageCtl", "FavPanel/FavPageCrl", "MinePanel/MinePageCrl", "SearchPanel/SearchPageCtl" })
            {
                var ctl = UIChild(matPanel.transform.Find(list.Split('/')[0]), list.Split('/')[1]).AddComponent<ChangeMatPageCtl>();
                ctl.itemPrefab = matItem;
                ctl.content = UIChild(ctl.transform, "content").transform;
                ctl.content.gameObject.AddComponent<GridLayoutGroup>().cellSize = new Vector2(60, 30);   // a page's twelve materials in rows
                SetField(matPanel, list.Split('/')[1], ctl);
            }
            // a library node's picture-type caption sits in its badge (hidden for screenshots as the caption's parent)
            var libraryNode = prefabs.transform.Find("PictureLibraryPanel.picturePrefab");
            if (libraryNode != null) Nest(libraryNode.GetComponent<PictureLibraryNode>(), "ShowType", "TypeBadge/ShowType:Text");
            // its picture's button covers it, over its other parts (a click on it opens the picture), the select mode's button over that
            if (libraryNode != null)
                foreach (var button in new[] { "button", "selectBtn" })
                {
                    Nest(libraryNode.GetComponent<PictureLibraryNode>(), button, button + ":Image,Button");
                    Place(libraryNode.Find(button), s_Fill);
                    libraryNode.Find(button).SetAsLastSibling();
                }
            // its picture, sized by the code to fit 243 x 154, stands in the tile's middle (a row as tall as it: the library's layout), under its button
            if (libraryNode != null) libraryNode.Find("ImageShow").GetComponent<Image>().raycastTarget = false;
            if (libraryNode != null) Place(libraryNode.Find("ImageShow"), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 243, 154, 0, 0 });
            // the video templates' rows (a view of its own): their picture, name and buttons side by side
            Component videoRecords;
            if (panels.TryGetValue(typeof(SelectVideoRecordPanel), out videoRecords)) Columns(((SelectVideoRecordPanel)videoRecords).VideoRecord_prefab.transform);
            // a library item's kind caption sits in its badge (the library hides the badge for screenshots)
            Component pictures;
            if (panels.TryGetValue(typeof(PictureLibraryPanel), out pictures))
                Nest(((GameObject)typeof(PictureLibraryPanel).GetField("picturePrefab", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(pictures))
                    .GetComponent<PictureLibraryNode>(), "ShowType", "TypeBadge/ShowType:Text");
            if (leftMenu != null)
                ((LeftMenuManger)leftMenu).btnType = new[]
                {
                    Template(prefabs, "MenuButton0", null, ":Image,Button,LeftMenuCtor", "mask:Image", "Image1:Image", "Text:Text"),
                    Template(prefabs, "MenuButton1", null, ":Image,Button,LeftMenuCtor", "Text:Text"),
                    Template(prefabs, "MenuButton2", null, ":Image,Button,LeftMenuCtor", "Text:Text"),
                };
            SetField(hum, "drawObj", Template(prefabs, "DrawWay", typeof(DrawWayPanel)));
            SetField(hum, "drawObj_iPad", Template(prefabs, "DrawWay_iPad", typeof(DrawWayPanel)));
            SetField(hum, "houseTypeObj", Template(prefabs, "HouseTypeSearch_Pad", typeof(HouseTypeSearchPanel)));
            // the floor-plan search: its background "BG" (moved up while the city picker shows) holds the province/city
            // picker and the suggestion list (rows of a grid, cloned from its item button)
            SetField(hum, "houseTypeObj_PC", Template(prefabs, "HouseTypeSearch", typeof(HouseTypeSearchPanel), "BG:Image", "BG/OptionSelector:OptionSelector",
                "BG/DropDown:Image,DropDownTemplate", "BG/DropDown/parent:GridLayoutGroup", "BG/DropDown/prefab:Image,Button", "cityPanel:Image"));
            prefabs.transform.Find("HouseTypeSearch/cityPanel").gameObject.SetActive(false);    // the city picker shows when the place field is clicked
            SetField(hum, "houseResultObj", Template(prefabs, "HouseResult_Pad", typeof(HouseSearchResultPanel)));
            SetField(hum, "houseResultObj_PC", Template(prefabs, "HouseResult", typeof(HouseSearchResultPanel), "content:VerticalLayoutGroup"));   // its plans' rows in a column
            SetField(hum, "miniMatObj", Template(prefabs, "MiniMatPanel", typeof(ChangeMatPadPanel)));
            SetField(hum, "miniMatNodeObj", Template(prefabs, "MiniMatNodePanel", typeof(ChangeMatNodePadPanel)));
            // the measure panel's two toggles (the two products measured between, their pictures on "Background")
            var measure = Template(prefabs, "MeasurePanel", typeof(ClickMeasurPanel), "Toggle0:Toggle", "Toggle0/Background:Image", "Toggle1:Toggle", "Toggle1/Background:Image");
            measure.GetComponent<ClickMeasurPanel>().toggles = new[] { measure.transform.Find("Toggle0").GetComponent<Toggle>(), measure.transform.Find("Toggle1").GetComponent<Toggle>() };
            SetField(hum, "measureObj", measure);


            // the mobile canvas (MobileUIManager and its panels): present, its panels closed
            var mobile = UICanvas("MobileCanvas");
            var mobileManager = UIChild(mobile.transform, "MobileUIManager");
            foreach (var t in PanelTypes(typeof(MobileUIBase))) Panel(mobileManager.transform, t, false);
            mobileManager.AddComponent<MobileUIManager>();

            var global = new GameObject("GlobalObject");
            var go = global.AddComponent<GlobalObject>();
            // inspector references to objects of other names (the wiring would make children of the field names)
            go._houseAnchor = houseAnchor;
            go._camera3D = cam3D.GetComponent<Camera>();
            go._camera2D = cam2D.GetComponent<Camera>();
            go._camera3DTarget = cam3DTarget;
            // the light prefabs and the sun's marker: a light object whose first child is its lamp (a light, a
            // renderer and a collider tagged MyLightTag: a tap on it picks the light; the sun's is named "taiyang")
            foreach (var f in new[] { "_sheDeng1", "_sheDeng2", "_sheDeng3", "_sheDeng4", "_sheDeng5", "_sheDeng6", "_sheDeng7", "_mianGuang", "_qiuGuang" })
                SetField(go, f, LightObject(f.TrimStart('_'), "lamp", prefabs.transform));
            go._taiYang = LightObject("taiYang", "taiyang", null);
            DesignInput.Wire(houseAnchor, house3D, cam2D, cam3D, cam3DTarget, go);     // gestures, event camera, camera placement, hidden objects

            // the replace mode's 2D background (an NGUI texture whose picture the mode swaps)
            AddParts(controller, "FasMask2DBG:UITexture");
            SetField(controller.GetComponent<ReplaceProductScript>(), "FasMask2DBG", controller.transform.Find("FasMask2DBG").gameObject);
            // the picture library's lists sit in their tabs' pages (a page shown shows its list)
            Component library;
            if (panels.TryGetValue(typeof(PictureLibraryPanel), out library))
                foreach (var tab in new[] { "RenderParent/renderImageContent", "ShotParent/pictureImageContent", "CADshotParent/cadImageContent", "VideoParent/videoImageContent" })
                    Nest(library, tab.Substring(tab.IndexOf('/') + 1), tab + ":VerticalLayoutGroup");   // its pictures in a column

            AddProgramParts(scene.GetRootGameObjects());
            NestPagers(scene.GetRootGameObjects());
            // the 3D drag arrow (ShareMethods.my3DDragArrow, made above as its part): its object is what the rotation drag
            // turns (my3DDragArrowParentGobj), its first child ArrowParent what setMyScale scales; in it the arrows that
            // setArrowStatus places ("front", "up", "right", each pointing along its z) and "rotate", in a holder it turns to
            // face the camera: each a renderer (its colour marks the pointer over it), a collider tagged "3DDragArrow" that
            // MyCheckMouseEnter finds by the arrow's name, the finger detectors whose messages start and end its drag
            // (My3DDragArrowSub.OnFingerDown, OnFingerUp), its two ends (beginGObj, endGObj: hidden while it points at the
            // camera) and its shaft from the middle (centerObj); and the circle shown round a product while it turns
            var share = controller.GetComponent<ShareMethods>();
            var dragArrow = share.my3DDragArrow;
            share.my3DDragArrowParentGobj = dragArrow.gameObject;
            dragArrow.ArrowParent = new GameObject("ArrowParent");
            dragArrow.ArrowParent.transform.SetParent(dragArrow.transform, false);
            dragArrow.ArrowParent.transform.SetAsFirstSibling();
            var turned = new GameObject("rotateParent");
            turned.transform.SetParent(dragArrow.ArrowParent.transform, false);
            foreach (var (name, parent, angles) in new[] { ("front", dragArrow.ArrowParent, Vector3.zero), ("up", dragArrow.ArrowParent, new Vector3(-90, 0, 0)),
                ("right", dragArrow.ArrowParent, Vector3.zero), ("rotate", turned, new Vector3(0, 90, 0)) })   // (rotate across the view, before the middle)
            {
                var arrow = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(FingerDownDetector), typeof(FingerUpDetector));
                arrow.tag = "3DDragArrow";
                arrow.transform.SetParent(parent.transform, false);
                arrow.transform.localEulerAngles = angles;
                if (name == "rotate") arrow.transform.localPosition = new Vector3(0, 0, 0.25f);
                arrow.GetComponent<BoxCollider>().size = new Vector3(0.02f, 0.02f, 0.05f);
                var sub = arrow.AddComponent<My3DDragArrowSub>();
                sub.beginGObj = new GameObject("begin");
                sub.beginGObj.transform.SetParent(arrow.transform, false);
                sub.beginGObj.transform.localPosition = new Vector3(0, 0, -0.025f);
                sub.endGObj = new GameObject("end");
                sub.endGObj.transform.SetParent(arrow.transform, false);
                sub.endGObj.transform.localPosition = new Vector3(0, 0, 0.025f);
                sub.centerObj = new GameObject(name + "Center");
                sub.centerObj.transform.SetParent(parent.transform, false);
                SetField(dragArrow, name + "Obj", arrow);
            }
            share.my3DDragArrowRotationCircle = new GameObject("my3DDragArrowRotationCircle", typeof(MeshFilter), typeof(MeshRenderer));
            share.my3DDragArrowRotationCircle.transform.SetParent(controller.transform, false);
            share.my3DDragArrowRotationCircle.SetActive(false);
            // the chair panel's two orientations are one group, the long sides chosen (its sums read the vertical one)
            Component chairs;
            if (panels.TryGetValue(typeof(PutTheChairPanel), out chairs))
            {
                AddParts(chairs.gameObject, "verticalToggle:Toggle", "horizonToggle:Toggle");
                var sides = chairs.gameObject.AddComponent<ToggleGroup>();
                chairs.transform.Find("horizonToggle").GetComponent<Toggle>().group = sides;
                chairs.transform.Find("verticalToggle").GetComponent<Toggle>().group = sides;
                chairs.transform.Find("verticalToggle").GetComponent<Toggle>().isOn = true;
            }
            // the render panel's two render types (normal, panorama) are one group: choosing one leaves the other (OpenSetState turns normal on)
            Component render;
            if (panels.TryGetValue(typeof(RenderImagePanel), out render))
            {
                AddParts(render.gameObject, "NormalRenderTog:Toggle", "PanoRenderTog:Toggle");
                var types = render.gameObject.AddComponent<ToggleGroup>();
                render.transform.Find("NormalRenderTog").GetComponent<Toggle>().group = types;
                render.transform.Find("PanoRenderTog").GetComponent<Toggle>().group = types;
            }
            // the CAD panel's map type: the wall map chosen (its toggles keep one of the two on)
            Component cad;
            if (panels.TryGetValue(typeof(CADCommitAndDownloadPanel), out cad))
            {
                Nest(cad, "WallAllethicMapTog", "WallAllethicMapTog:Toggle");
                ((CADCommitAndDownloadPanel)cad).WallAllethicMapTog.isOn = true;
            }

            foreach (var c in pcCanvas.GetComponentsInChildren<MonoBehaviour>(true))
            {
                // the click panels' "assort" tab is the toggle of their suggestions list (AssortPanelCtl.assortTog): one object
                var ctlField = c.GetType().GetField("assortPanelCtl");
                var ctl = ctlField == null ? null : ctlField.GetValue(c) as AssortPanelCtl;
                if (ctl != null && ctl.assortTog == null)
                    foreach (var tab in new[] { "AssortToggle", "AssortTog", "assortTog" })
                        if (c.GetType().GetField(tab) != null)
                        {
                            Nest(c, tab, tab + ":Toggle");
                            ctl.assortTog = (Toggle)c.GetType().GetField(tab).GetValue(c);
                            break;
                        }
                // its suggestion tile (a prefab, built as the catalogue's tile, kept under the inactive templates)
                // and the big picture shown while the pointer is over a tile (MouseEnterOrExit.SetObj finds its parts)
                if (ctl != null && ctl.ProductItem == null)
                {
                    var item = UIChild(prefabs.transform, c.GetType().Name + ".AssortPanelCtl.ProductItem");
                    item.AddComponent<Image>();
                    item.AddComponent<Button>();
                    item.AddComponent<ShowProductTip>();
                    item.AddComponent<DragProductItem>().ClickBtn = item.GetComponent<Button>();
                    AddParts(item, "Text:Text", "mask:Image", "Image:Image", "logo:Image", "logo/logo:RawImage", "Vip:Image", "mutiMat:Image",
                        "recordID:Text", "recordID/ID", "recordID/ButtonImageUrl", "Tip:MouseEnterOrExit", "Tip/Big", "Fav:Image,Button", "Logo/logo:RawImage");
                    item.transform.Find("Image").GetComponent<Image>().raycastTarget = false;   // its picture (156 px, more than a tile) shows through its mask, which clips its clicks to the tile
                    ctl.ProductItem = item;
                }
                // the page's suggestion tiles in a row
                if (ctl != null && ctl.AssortTrans == null)
                {
                    ctl.AssortTrans = UIChild(ctl.transform, "AssortTrans").transform;
                    ctl.AssortTrans.gameObject.AddComponent<HorizontalLayoutGroup>();
                }
                if (c is LeftMenuManger && ((LeftMenuManger)c).BiggerShow == null)
                    ((LeftMenuManger)c).BiggerShow = BiggerShow(c.transform);
                if (ctl != null && ctl.BiggerShow == null)
                    ctl.BiggerShow = BiggerShow(ctl.transform);
                // the render panels' camera sliders hold the ranges their inputs clamp to: field of view 45..120 degrees,
                // height from 0.3 m (its top is the room's height, set on opening), near clip 0.01..3; and the light setting's
                // sliders (set to a clicked light's values on opening): colour temperature 20..150 (x 100 K), length and
                // width 0..13000 mm, a ball's radius 0..3000 mm, the turns -180..180 degrees
                foreach (var range in new[] { new object[] { "CameraFovSlider", 45f, 120f }, new object[] { "CameraHeightSlider", 0.3f, 3f }, new object[] { "CameraCutDeepSlider", 0.01f, 3f },
                    new object[] { "LightColorTemSlider", 20f, 150f }, new object[] { "LengthSlider", 0f, 13000f }, new object[] { "WidthSlider", 0f, 13000f }, new object[] { "Raidiuslider", 0f, 3000f },
                    new object[] { "XSlider", -180f, 180f }, new object[] { "YSlider", -180f, 180f }, new object[] { "ZSlider", -180f, 180f } })
                {
                    var f = c.GetType().GetField((string)range[0]);
                    if (f == null || f.FieldType != typeof(Slider) || f.GetValue(c) as Slider != null) continue;
                    Nest(c, f.Name, f.Name + ":Slider");
                    var slider = (Slider)f.GetValue(c);
                    slider.minValue = (float)range[1];
                    slider.maxValue = (float)range[2];
                }
                // the wall panel's thickness slider holds the range its input clamps to: 10..1000 mm; it is the program's own
                // slider (MySlider), made with a slider's parts (its bar, fill and handle) as the editor's UI menu makes them
                if (c is Click2dWallpanel)
                {
                    UIDefaults.AddDefaultParts(((Click2dWallpanel)c).thicknessSlider);
                    ((Click2dWallpanel)c).thicknessSlider.minValue = 10f;
                    ((Click2dWallpanel)c).thicknessSlider.maxValue = 1000f;
                }
            }

            // the render panels' render-texture assets: the 2D map camera of a render panel draws
            // into one (shown in the panel; the code converts between it and the panel by its size),
            // the 3D camera into RenderTex3D while the panel shows the 3D view
            foreach (var p in pcCanvas.GetComponentsInChildren<RenderImagePanel>(true))
                p.RenderTex3D = RenderTargets(ref p.Show2DCamera, p.RenderTex3D, cam2D);
            foreach (var p in pcCanvas.GetComponentsInChildren<RenderVideoPanel>(true))
            {
                p.RenderTex3D = RenderTargets(ref p.Show2DCamera, p.RenderTex3D, cam2D);
                // the video map (the panel's centre content, which the code sizes with the map's picture): the path layer (CameraCtrl)
                // is the picture (the map camera's texture) in its middle, so it takes the presses over the whole map; it holds only
                // the key-frame paths (ResetRefresh destroys all its children): the move arrows sit beside it, on their holder
                var ctl = p.CameraCtrl;
                if (p.centerImageContent == null) p.centerImageContent = UIChild(p.transform, "centerImageContent").transform;
                var map = p.centerImageContent;
                ctl.transform.SetParent(map, false);
                ctl.gameObject.AddComponent<RawImage>().texture = p.Show2DCamera.targetTexture;
                if (ctl.imageTrans == null) ctl.imageTrans = (RectTransform)ctl.transform;
                if (ctl.ContentTrans == null) ctl.ContentTrans = (RectTransform)map;
                if (ctl.arrowParentGObj == null) ctl.arrowParentGObj = UIChild(map, "arrowParentGObj");
                if (ctl.rotationCircleGObj == null) ctl.rotationCircleGObj = UIChild(map, "rotationCircleGObj");
                if (ctl.upArrowGObj == null) ctl.upArrowGObj = UIChild(ctl.arrowParentGObj.transform, "upArrowGObj");
                if (ctl.rightArrowGObj == null) ctl.rightArrowGObj = UIChild(ctl.arrowParentGObj.transform, "rightArrowGObj");
                if (ctl.rotateArrowGObj == null) ctl.rotateArrowGObj = UIChild(ctl.arrowParentGObj.transform, "rotateArrowGObj");
            }
            // the light setting's sun dials, set in the prefab: the place handle turns the sun round the room (type 2), the angle handle raises it (type 3)
            // the render panel's crop frame lies over the 3D view without catching its taps (lights and the sun are picked through it)
            foreach (var p in pcCanvas.GetComponentsInChildren<RenderImagePanel>(true))
                p.transform.Find("center3Dpanel/CutBG").GetComponent<Image>().raycastTarget = false;
            foreach (var p in pcCanvas.GetComponentsInChildren<RenderImageLightSettingPanel>(true))
            {
                p.transform.Find("SunLocateDragBtn").GetComponent<RenderAngleScalerController>().type = 2;   // (made with the panel; its field is wired after the build)
                p.transform.Find("SunAngleDragBtn").GetComponent<RenderAngleScalerController>().type = 3;
            }
        }

        /// <summary>A light object (tag MyLightTag) with its lamp as first child: a light, a renderer and a small collider tagged MyLightTag.</summary>
        static GameObject LightObject(string name, string lampName, Transform parent)
        {
            var light = new GameObject(name);
            light.tag = "MyLightTag";
            if (parent != null) light.transform.SetParent(parent, false);
            var lamp = new GameObject(lampName, typeof(Light), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            lamp.tag = "MyLightTag";
            lamp.transform.SetParent(light.transform, false);
            lamp.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
            return light;
        }

        /// <summary>
        /// A render panel's map camera (made when not wired yet) drawing into a render texture; returns the 3D view's texture.
        /// The map camera is in the plan's 2D camera and looks at the plan as it does (orthographic, along +z), showing twice
        /// the plan view's height round its middle: the plan drawn there and round it. Its picture is 16:9, as the map showing
        /// it (1400 x 787.5, small 242 x 136 or 492 x 277), whose points the code converts by the width alone.
        /// </summary>
        static RenderTexture RenderTargets(ref Camera map, RenderTexture view3D, GameObject plan)
        {
            if (map == null)
            {
                map = new GameObject("Show2DCamera", typeof(Camera)).GetComponent<Camera>();
                map.transform.SetParent(plan.transform, false);
                map.orthographic = true;
                map.orthographicSize = 2 * DesignInput.PlanCameraSize;
                map.nearClipPlane = DesignInput.PlanCameraZ;
            }
            if (map.targetTexture == null) map.targetTexture = RenderTexture.GetTemporary(1920, 1080, 24);
            return view3D != null ? view3D : RenderTexture.GetTemporary(1920, 1080, 24);
        }

        /// <summary>The 2D plan's object: DrawRoomScript, CHouse2D and the drawing singletons.</summary>
        static readonly Type[] s_HouseAnchorClasses =
        {
            typeof(DrawRoomScript), typeof(CHouse2D), typeof(CHouse2D_UndoAndRedo), typeof(DragPoingOrWall),
            typeof(WallCenterLineDrawScript), typeof(DrawLineTo2D), typeof(AccurateDrawShareMathods),
            typeof(AccurateDrawCreateGObj), typeof(AccurateDrawRoom), typeof(FreeDrawRoom), typeof(CustomDrawCreateObj),
            typeof(DrawWallSizeInfo), typeof(FurnitureSize2D), typeof(FurnitureMarginLine), typeof(WallWithinController),
            typeof(DrawHouseImage), typeof(DrawHouseV2SenseController), typeof(DXFToCyleLix), typeof(CreateCADdata),
            typeof(SaveasHouseScript),
        };

        /// <summary>The 3D house's object: CHouse3D and the 3D editing singletons.</summary>
        static readonly Type[] s_House3DClasses =
        {
            typeof(CHouse3D), typeof(CHous3D_UndoAndRedo), typeof(CHouse3D_Drag), typeof(CHouse3D_DragObject),
            typeof(DragFurnitureOrDoorWin), typeof(EditSculptureFurredCeiling), typeof(DrawCeilingPartition),
            typeof(GroupController), typeof(ChairArrayController), typeof(AlignController),
        };

        /// <summary>The scene controller's object: CSencesController and the other design-scene singletons.</summary>
        static readonly Type[] s_ControllerClasses =
        {
            typeof(CSencesController), typeof(ChangeProduct), typeof(ReplaceProductScript), typeof(DownloadAndCreateAssect),
            typeof(DragProductToU3D), typeof(AIRoomManager), typeof(RenderImageAndVideoController), typeof(RenderCameraController),
            typeof(ShortCutKeys), typeof(ExportPPTv2), typeof(ShareMethods), typeof(DownloadManage),
        };

        // ------------------------------------------------------------------ layout

        /// <summary>
        /// Where the panels show on the window, as a person sees them (each UI object is otherwise
        /// 100 × 100 px in its parent's middle, and the panels would lie over the middle of the plan and
        /// of the 3D view, taking their clicks): in the design scene the catalogue down the left side (its menu
        /// entries, made from the templates while running, hold their parts within them), the
        /// top bar at the top edge with the map's caption in its corner, the zoom slider at the bottom
        /// edge, the 2D/3D menu in the bottom-right corner and every other panel (click panels, render
        /// and light settings, dialogs) down the right side; the kept overlays' network banner at the
        /// top edge (their design button is left hidden). The home scene's panels (modal) fill the
        /// window (the home's pages its upper part, above its buttons); the loading view, the drag picture and the design's start choices stay in the middle. Then the
        /// parts of the placed panels that stand at the default place get places of their own (Spread).
        /// Run as each scene has loaded (its objects wired and awake).
        /// </summary>
        static void LayOut(Scene scene)
        {
            foreach (var root in scene.GetRootGameObjects())
                switch (root.name)
                {
                    case "Canvas":
                        var views = root.transform.Find("UIManger");
                        // a product's price pop-up (showPriceGame) shows on its own, also with the details closed (a tile's Add opens it over the
                        // catalogue or the photo search's results; sureGoodsBtn closes the details only when hidden): it lies beside the details, over
                        // them, its count, options and add and close buttons in its box (Panel, which it slides in) over its background (BG, the dimmed window)
                        var details = views.Find("SingleDetailItem").GetComponent<SingleDetailItem>();
                        var pricePop = details.showPriceGame.transform;
                        foreach (var part in new Component[] { details.plusBtn, details.minusBtn, details.goodsNumberTxt, details.priceIDTxt, details.priceStockCountTxt,
                            details.priceFinallyPriceTxt, details.priceCrossedPriceTxt, details.sureGoodsBtn, details.closeGoodsBtn, details.priceParent })
                            part.transform.SetParent(pricePop.Find("Panel"), false);
                        pricePop.SetParent(views, false);
                        pricePop.SetSiblingIndex(details.transform.GetSiblingIndex() + 1);
                        Place(pricePop.Find("BG"), s_Fill);
                        Place(pricePop.Find("Panel"), s_Dialog);
                        Place(views, s_Fill);
                        foreach (Transform view in views) Place(view, s_Fill);
                        // the home's pages (the home tab's, the product list's and the design store's: one shown at a time, the tabs slide
                        // them in and out) each take its upper 60 %, its tabs, buttons and captions a grid below them, above the strip
                        // along the bottom edge (s_BottomLeft, the kept design button's corner: EnterDesign, hidden)
                        var home = (RectTransform)views.Find("PersonHomePanel");
                        var below = home.Cast<Transform>().Where(p => p.GetComponent<CanvasGroup>() == null).Cast<RectTransform>().ToList();
                        float band = home.rect.height * 0.4f - s_BottomLeft[5];
                        int columns = Mathf.RoundToInt(Mathf.Sqrt(below.Count * home.rect.width / band)), rows = (below.Count + columns - 1) / columns;
                        for (int i = 0; i < below.Count; i++)
                            Cell(below[i], home.rect.size, i % columns * home.rect.width / columns, home.rect.height * 0.6f + band * (i / columns) / rows, home.rect.width / columns, band / rows);
                        foreach (Transform page in home) if (page.GetComponent<CanvasGroup>() != null) Place(page, new[] { 0, 0.4f, 1, 1, 0, 0, 0, 0 });
                        foreach (Transform page in home.Find("HomePanel")) if (page.GetComponent<CanvasGroup>() != null) Place(page, s_Fill);
                        // the new-client form's category list opens downwards from it: the dropdown in the form's top row, its list within the window
                        views.Find("CreateCustomPanel/CustomerTypeList").SetAsFirstSibling();
                        // its prefab lists the five client types (Open lists them again), the first shown until one is picked
                        views.Find("CreateCustomPanel/CustomerTypeList").GetComponent<Dropdown>().AddOptions(new List<string> { "潜在客户", "意向客户", "重点客户", "签单客户", "VIP会员" });
                        // the photo viewer's picture (fitted to 1100 x 825) shows under its buttons and catches no clicks: its close and page buttons are reached where they show
                        views.Find("ShowImagesPanel/Image").GetComponent<RawImage>().raycastTarget = false;
                        Spread(views);
                        if (s_PanelsHidden) foreach (Transform view in views) view.gameObject.SetActive(false);
                        break;
                    case "PCCanvas":
                        var manager = root.transform.Find("UIBaseManger");
                        Place(manager, s_Fill);
                        foreach (Transform panel in manager)
                            Place(panel, panel.name == "LeftMenuManger" ? s_Left
                                : panel.name == "TopOpratePanel" ? s_Top : panel.name == "SetCameraScalePanel" ? s_Bottom
                                : panel.name == "RightBottomPanel" ? s_BottomRight : panel.name == "ChangeMatNodePanel" || panel.name == "ClickBoDaXianPointPanel" ? s_BesideRight : s_Right);
                        Place(root.transform.Find("InputNumberPanel"), s_Right);
                        Place(root.transform.Find("RightParent"), s_Right);
                        Place(root.transform.Find("mapBG"), s_TopLeft);
                        Place(root.transform.Find("Title"), s_TopLeft);
                        // the new-build question (made beside the panel manager) is a dialog: its box in the window's middle over its
                        // background (the dimmed window), its text in the box, "don't save" left of "save" under it, the close button in
                        // its top right corner; the drag picture's buy and cancel buttons and its hint lie within the picture
                        var newBuild = root.transform.Find("NewBuildPanel");
                        Place(newBuild, s_Fill);
                        Place(newBuild.Find("BG"), s_Fill);
                        Place(newBuild.Find("Panel"), s_Dialog);
                        Question(newBuild.Find("Panel"), null, "text", "dontSaveBtn", "saveBtn", "closeBtn");
                        foreach (var own in new[] { "NewBuildPanel", "DragImage" }) Spread(root.transform.Find(own));
                        // the catalogue's filter pane (its choices made while running) lies over the product list while it shows
                        Place(manager.Find("LeftMenuManger/filterPanel"), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 306, 408, 0, 98 });
                        // the catalogue's lists take the upper 65 % of it: the menu columns side by side at the top, a page's ten
                        // tiles below them (rows of three, their 156 px pictures within the panel); its buttons a grid below
                        var catalogue = manager.Find("LeftMenuManger");
                        Place(catalogue.Find("AIRoomPanel"), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 306, 408, 0, 98 });   // the AI sample rooms' page (a menu entry of its type hides the product list) in the list's place, its tiles in its upper half
                        Spread(catalogue, 0.65f);
                        for (int i = 0; i < 3; i++) Place(catalogue.Find("Content" + i), new[] { 0, 1, 0, 1, 120, 117, 60 + 120f * i, -58.5f });
                        Place(catalogue.Find("ProductParent"), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 306, 408, 0, 98 });
                        // the video panel (the top bar and the menus close while it shows): its map (1400 x 787.5 at full size, as ResetImage
                        // sizes it and the path layer in it) in the window's upper left, its settings in the column beside it, the camera
                        // settings (shown for what is tapped on the map) in the band below the map
                        var video = manager.Find("RenderVideoPanel");
                        Place(video, new[] { 1, 0, 1, 1, 328f, 0, -164, 0 });
                        Place(video.Find("centerImageContent"), new[] { 0, 1, 0, 1, 1400, 787.5f, -700, -393.75f });
                        Place(video.Find("centerImageContent/CameraCtrl"), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 1400, 787.5f, 0, 0 });
                        var settings = video.Find("renderVideoRightPanel");
                        Place(settings, new[] { 0, 0, 0, 0, 1400, 184.5f, -700, 92.25f });
                        // its controls stand in the views SetRightPanel switches, each filling it: a camera's (with the light package's
                        // exposure, outdoor and lights settings), a path's, a path segment's; a setting the code hides holds its input and slider
                        foreach (var view in new[] {
                            new[] { "CameraSetView", "CameraFovSlider", "CameraHeightSlider", "CameraAngleSlider", "CameraCutDeepSlider", "CameraFovInput", "cameraHeightText",
                                "CameraHeightInput", "CameraAngleInput", "CameraCutDeepInput", "CameraFovSingleBtn", "CameraFovStandBtn", "CameraFovWideBtn", "CameraFovSingleDotBtn",
                                "CameraFovStandDotBtn", "CameraFovWideDotBtn", "CameraDeleteBtn", "CameraExposedObj", "OutSideObj", "LightsObj" },
                            new[] { "CameraSetView/CameraExposedObj", "CameraExposedInput", "CameraExposedSlider" }, new[] { "CameraSetView/OutSideObj", "OutSideInput", "OutSideSlider" },
                            new[] { "CameraSetView/LightsObj", "LightsInput", "LightsSlider" },
                            new[] { "LocusSetView", "LocusCopyBtn", "LocusDeleteBtn", "FocusModeTog", "SequenceInputParent", "FocusHeightInputParent", "FocusHeightSlider" },
                            new[] { "LocusSetView/SequenceInputParent", "SequenceInput" }, new[] { "LocusSetView/FocusHeightInputParent", "FocusHeightInput" },
                            new[] { "CutLocusSetView", "CreateCameraBtn", "SecondInput" } })
                        {
                            for (int i = 1; i < view.Length; i++) settings.Find(view[i]).SetParent(settings.Find(view[0]), false);
                            if (view[0].EndsWith("View")) Place(settings.Find(view[0]), s_Fill);
                        }
                        // the picture library's shown page takes the upper 70 % of it, its list filling it (three pictures, each in a row as tall
                        // as its 154 px picture); its tabs and buttons a grid below
                        // (the pages, one shown at a time, lie in one place: a holder that lays the shown one out over it)
                        var library = manager.Find("PictureLibraryPanel");
                        var pages = UIChild(library, "Pages");
                        pages.AddComponent<VerticalLayoutGroup>();
                        foreach (var page in new[] { "RenderParent", "ShotParent", "CADshotParent", "VideoParent" })
                        {
                            library.Find(page).SetParent(pages.transform, false);
                            Place(pages.transform.Find(page).GetChild(0), s_Fill);
                        }
                        Spread(library, 0.7f);
                        foreach (var placed in new[] { "UIBaseManger", "InputNumberPanel", "RightParent" }) Spread(root.transform.Find(placed));
                        // the keypad's pivot on its right edge, its rectangle and parts where they are: InputNumberPanel.Instance puts the
                        // pivot at the window's right edge (x 0) as it shrinks the keypad, which then shows whole
                        var keypad = (RectTransform)root.transform.Find("InputNumberPanel");
                        keypad.pivot = new Vector2(1, 0.5f);
                        foreach (Transform part in keypad) part.localPosition -= new Vector3(keypad.rect.width / 2, 0, 0);
                        break;
                    case "IntenetTipPanel":
                        foreach (Transform part in root.transform) Place(part, s_Top);
                        Spread(root.transform);
                        break;
                    case "Prefabs":
                        foreach (Transform template in root.transform)
                            if (template.GetComponent<LeftMenuCtor>() != null || template.name.StartsWith("CategorySelectPop.")) foreach (Transform part in template) Place(part, s_Fill);    // (and a category menu's title text and toggle parts)
                            else if (template.GetComponent<SingleProductFilterItem>() != null || template.GetComponent<KrPanoPrefab>() != null) Spread(template);    // a choice's toggle, caption, delete button and swatch; a tour row's picture, choices, date and room type
                            else if (template.name.Contains(".") && !template.name.StartsWith("LeftMenuManger.")) Columns(template);   // a list entry (a panel's prefab) as big as its list makes it
                        // a catalogue tile's pass and fail buttons (a tester's, shown while the pointer is over it) side by side at its foot, 46 x 24 px each, their
                        // captions within them, clear of its middle (where a click or drag is the tile's); its picture (156 px, more than a tile) lets the clicks
                        // through to its tile, as a suggestion tile's: it covers no neighbour's buttons. Its favourite star (shown with them) is a 24 px
                        // button in its top right corner, over its logo
                        var tile = root.transform.Find("LeftMenuManger.productPerfab");
                        if (tile != null)
                        {
                            tile.Find("Image").GetComponent<Image>().raycastTarget = false;
                            Place(tile.Find("testPassBtn"), new float[] { 0, 0, 0, 0, 46, 24, 26, 15 });
                            Place(tile.Find("testNotPassBtn"), new float[] { 1, 0, 1, 0, 46, 24, -26, 15 });
                            Spread(tile.Find("testPassBtn"));
                            Spread(tile.Find("testNotPassBtn"));
                            Place(tile.Find("Fav"), new float[] { 1, 1, 1, 1, 24, 24, -14, -14 });
                            Spread(tile.Find("Fav"));
                            tile.Find("Fav").SetAsLastSibling();
                        }
                        // a render panel's choice (light package, outdoor picture) is its toggle over its picture and name: a click on it chooses it
                        foreach (var choice in root.GetComponentsInChildren<RenderImageItemNode>(true))
                        {
                            Place(choice.Toggle.transform, s_Fill);
                            choice.Toggle.transform.SetAsLastSibling();
                        }
                        // the design's panels made from templates while running (HouseUIManger; a clone keeps its template's places):
                        // the start choices (as big as their background, DrawWayPanel.JsonValue), the plan search and its results are dialogs in
                        // the window's middle, the measure panel fills the right-hand holder it is made in. The plan search's parts lie on its
                        // background "BG", which its code keeps in the middle (HouseTypeSearchPanel.adaptPanelOriginPos)
                        var search = root.transform.Find("HouseTypeSearch");
                        if (search != null) foreach (var part in search.Cast<Transform>().Where(p => p.name != "BG").ToList()) part.SetParent(search.Find("BG"), false);
                        foreach (var panel in new[] { "DrawWay", "HouseTypeSearch", "HouseResult", "MeasurePanel" })
                        {
                            Place(root.transform.Find(panel), new[] { 0.5f, 0.5f, 0.5f, 0.5f, panel == "MeasurePanel" ? 360 : 850, panel == "MeasurePanel" ? 892 : 433, 0, 0 });
                            Spread(root.transform.Find(panel));
                        }
                        break;
                    case "EnterDesign":
                        // its button enters a blank design unchecked, past the free plan's limit (PersonHomePanel.designBtn): not shown
                        foreach (Transform part in root.transform) part.gameObject.SetActive(false);
                        break;
                }
        }

        /// <summary>
        /// A prefab as Resources has built it (the panels the program makes from Resources while running: Instantiate
        /// copies the asset's layout into each clone), laid out as a scene is: a question, form or preview on a canvas of
        /// its own is a dialog, its parts in a box in the window's middle over its background (BG: the dimmed window, so
        /// that a modal dialog's clicks outside the box reach nothing behind it; the QR code's BG is its card, the picture
        /// it saves: the box itself); the gift offer is such a box on its canvas; the quotation fills the window, as do the
        /// picture panels made under the design's canvas (they slide in to its middle). Then the parts that still stand at
        /// the default place get places of their own (Spread), within the box or the window.
        /// </summary>
        static void LayOutPrefab(GameObject prefab)
        {
            var root = prefab.transform;
            var box = new Vector2(s_Dialog[4], s_Dialog[5]);
            switch (prefab.name)
            {
                case "GlobalAlterPanel": case "ProductContactPanel": case "NoPermissionPanel": case "VipRequestPanel": case "VIPPanel":
                case "NotPassCommit": case "DownloadCanvas": case "VideoPreviewPanel": case "QrCodeManger":
                    Place(root.Find("BG"), prefab.name == "QrCodeManger" ? s_Dialog : s_Fill);
                    Place(root.Find("Panel"), s_Dialog);
                    // the question's parts in its box (Panel, which UiappearAnmiEvent slides in and out): the title at its top, the text under
                    // it, cancel left of sure (or the one button) under the text, the "don't remind me" toggle at its foot, the close button in
                    // its top right corner
                    if (prefab.name == "GlobalAlterPanel")
                    {
                        var question = root.Find("Panel");
                        foreach (var part in new[] { "TitleText", "contentText", "sureBtn", "canBtn", "oneSureBtn", "closeBtn", "ignoreTog" })
                            Renest(root.GetComponent<GlobalAlterPanel>(), part, "Panel/" + part);
                        Question(question, "TitleText", "contentText", "canBtn", "sureBtn", "closeBtn");
                        Place(question.Find("oneSureBtn"), new float[] { 0.5f, 0, 0.5f, 0, 150, 56, 0, 100 });
                        Place(question.Find("ignoreTog"), new float[] { 0.5f, 0, 0.5f, 0, 240, 30, 0, 40 });
                    }
                    Spread(root, 0.5f, box);
                    // the question, made once and kept across scenes, is drawn over the canvases that ask it (the scenes', the CAD download's 1), under a scene switch's cover (4)
                    if (prefab.name == "GlobalAlterPanel") root.GetComponent<Canvas>().sortingOrder = 2;
                    break;
                // a video path's key-frame camera: its icon's rect is the camera object's, which CreateCamera places on the path's content
                // (the curve, the drags and the zoom move and read it); a path segment's seconds label is what DrawBezierCurve places
                // at the segment's middle
                case "CameraObj":
                    root.GetComponentInChildren<RenderVideoCamera2dAncDrag>().rect = (RectTransform)root;
                    // its direction dial (shown when it is tapped), as big as the icon: its dot (the chosen camera's grip) small in its
                    // middle, its handle small on its rim, where the dial puts it toward its setpoint (setUIAngleAndFovByData turns the
                    // mark by 90 + the angle) or the mark's tip (focus mode): the setpoint is the tip, at the end of the mark's arm below
                    // the middle; a press on the handle or the dial turns the camera, the manual-angle mark over the dial lets it through
                    var dial = (RectTransform)root.Find("Camera/AngleObj/angleController");
                    dial.GetComponent<RenderVideoAngleScalerController>().setpoint = dial.Find("cameraImage/Tip");
                    ((RectTransform)dial.Find("cameraImage/Tip")).anchoredPosition = new Vector2(0, -dial.rect.width / 2);
                    ((RectTransform)dial.Find("m_Hander")).sizeDelta = ((RectTransform)root.Find("Camera/AngleObj_dot")).sizeDelta = new Vector2(24, 24);
                    root.Find("Camera/AngleBtn").GetComponent<Image>().raycastTarget = false;
                    break;
                case "lineObj":
                    root.GetComponent<RenderPathLineGraphic>().secondTrans = root.GetComponent<RenderPathLineGraphic>().secondText.rectTransform;
                    break;
                case "RegisterGiftCanvas":
                    Place(root.GetChild(0), s_Dialog);
                    Spread(root);
                    break;
                case "QuotationOrder":
                    // a room block is as big as its list (the window's upper half), its product lines (the block's upper 80 %) rows
                    // of 110 px (the line's picture is sized to 110 x 100 at most), a line's parts side by side in it
                    var room = new Vector2(((RectTransform)root).rect.width, ((RectTransform)root).rect.height / 2);
                    var line = new Vector2(room.x, 110);
                    root.Find("containerTransform").GetComponent<GridLayoutGroup>().cellSize = room;
                    root.Find("productContainer/productParent").GetComponent<GridLayoutGroup>().cellSize = line;
                    ((RectTransform)root.Find("productContainer")).sizeDelta = room;
                    ((RectTransform)root.Find("productContainer/productPrefab")).sizeDelta = line;
                    Spread(root.Find("productContainer"), 0.8f);
                    // the PPT picker opens over the quotation, filling it; its list (clones made while running: a title per design and room, a row of
                    // pictures per room) is a column of them, a picture's kind within it
                    Place(root.Find("pptImagePanel"), s_Fill);
                    root.Find("pptImagePanel").SetAsLastSibling();
                    root.Find("pptImagePanel/PhotoContent").gameObject.AddComponent<VerticalLayoutGroup>();
                    Columns(root.Find("pptImagePanel/imagePrefab"));
                    Spread(root);
                    break;
                case "ClickPhotoPanel": case "ChangePotoPanel": case "BigShowPanel":
                    // the parts that the view lays in another (the upgrade's in UpGraphPanel, the bigger view's picture in its content,
                    // imageTrans its rect) are the ones the panel's fields point at (the wiring made a field's object beside them: dropped)
                    var pictures = root.GetComponent<ClickPhotoPanel>() ?? (Component)root.GetComponent<ChangePhotoBigShowPanel>();
                    foreach (var nested in new[] { "UpGrapContent=UpGraphPanel/UpGrapContent", "CurPropText=UpGraphPanel/CurPropText", "UpCancelBtn=UpGraphPanel/UpCancelBtn",
                        "UpConfirmBtn=UpGraphPanel/UpConfirmBtn", "ImageShow=ContentTrans/ImageShow", "imageTrans=ContentTrans/ImageShow" })
                        if (root.Find(nested.Split('=')[1]) != null) Renest(pictures, nested.Split('=')[0], nested.Split('=')[1]);
                    Place(root, s_Fill);
                    Place(root.Find("BG"), s_Fill);
                    Place(root.Find("Panel"), s_Fill);
                    // the picture in the middle, under the buttons (the code sizes it to the picture); the upgrade a dialog there over it
                    foreach (var picture in new[] { "Image", "Photo", "ContentTrans", "ContentTrans/ImageShow", "UpGraphPanel" }) Place(root.Find(picture), s_Dialog);
                    if (root.Find("UpGraphPanel") != null) root.Find("UpGraphPanel").SetAsLastSibling();
                    // the pictures' thumbnails (RightImagePrefab's clones in ContTrans) and the upgrade's resolutions (UpGraphPrefab's in
                    // UpGrapContent) stand in cells of their lists, a clone's parts within its cell
                    foreach (var list in new[] { "ContTrans:RightImagePrefab", "UpGraphPanel/UpGrapContent:UpGraphPrefab" })
                        if (root.Find(list.Split(':')[0]) != null)
                        {
                            root.Find(list.Split(':')[0]).GetComponent<GridLayoutGroup>().cellSize = new Vector2(160, 100);
                            ((RectTransform)root.Find(list.Split(':')[1])).sizeDelta = new Vector2(160, 100);
                        }
                    // a thumbnail's picture, sized to the picture (283 x 196, more than its cell), shows without catching the clicks of the thumbnails' toggles;
                    // its toggle lies over the whole thumbnail, over its picture and type (a click on it chooses it)
                    if (root.Find("RightImagePrefab/image") != null) root.Find("RightImagePrefab/image").GetComponent<Image>().raycastTarget = false;
                    var thumbnail = root.Find("RightImagePrefab/SelectToggle");
                    if (thumbnail != null) { Place(thumbnail, s_Fill); thumbnail.SetAsLastSibling(); }
                    Spread(root, 0.5f, new Vector2(Screen.width, Screen.height));
                    // ClickPhotoPanel's buttons are buttons of their own (120 x 40 px, their captions within them) beside its picture (at most 1200 px
                    // wide, in the middle): its close, bigger, share, download, delete, change and upgrade buttons in a column at its right, its page
                    // buttons at its left and right
                    if (prefab.name == "ClickPhotoPanel")
                    {
                        var buttons = new[] { "CloseBtn", "BiggerBtn", "ShareBtn", "DownloadBtn", "DeleteBtn", "ChangePhotoBtn", "UpgraBtn", "LeftBtn", "RightBtn" };
                        for (int i = 0; i < buttons.Length; i++)
                        {
                            Place(root.Find(buttons[i]), new[] { 0.5f, 0.5f, 0.5f, 0.5f, 120, 40, i == 7 ? -700 : 700, i > 6 ? 0 : 394 - 50 * i });
                            Place(root.Find(buttons[i] + "/Text"), s_Fill);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The parts of t (a UI object) that still stand at the default place (100 × 100 px in its middle) each get a
        /// place of their own: the lists among them (a layout group holding the items the code makes) share t's upper
        /// half (or listShare of its height), a band each, the others a grid of as many cells over the rest, row by row from the top left, each part
        /// as big as its cell; then the same within each part, recursively. A layout group's children are the group's.
        /// A box (width, height) puts t's own parts in that much of t's middle.
        /// </summary>
        static void Spread(Transform t, float listShare = 0.5f, Vector2 box = default(Vector2))
        {
            var rt = t as RectTransform;
            if (rt == null) return;
            var parts = new List<RectTransform>();
            var lists = new List<RectTransform>();
            foreach (Transform c in t)
            {
                var part = c as RectTransform;
                if (part != null && part.anchorMin == s_Middle && part.anchorMax == s_Middle && part.sizeDelta == s_DefaultSize
                    && part.anchoredPosition == Vector2.zero) (part.GetComponent<LayoutGroup>() != null ? lists : parts).Add(part);
            }
            if (parts.Count + lists.Count > 0 && t.GetComponent<LayoutGroup>() == null)
            {
                var size = box == Vector2.zero ? rt.rect.size : box;
                float top = lists.Count > 0 ? size.y * listShare : 0, band = top / Mathf.Max(lists.Count, 1), rest = size.y - top;
                for (int i = 0; i < lists.Count; i++) Cell(lists[i], size, 0, i * band, size.x, band);
                int columns = Mathf.Clamp(Mathf.RoundToInt(Mathf.Sqrt(parts.Count * size.x / Mathf.Max(rest, 1f))), 1, Mathf.Max(parts.Count, 1));
                // cells at least 50 px wide where their rows stay 20 px high (a toggle's caption starts 23 px in from its box: its middle is on it)
                while (columns > 1 && size.x / columns < 50 && rest / ((parts.Count + columns - 2) / (columns - 1)) >= 20) columns--;
                int rows = (parts.Count + columns - 1) / columns;
                for (int i = 0; i < parts.Count; i++)
                    Cell(parts[i], size, i % columns * size.x / columns, top + i / columns * rest / rows, size.x / columns, rest / rows);
            }
            foreach (Transform c in t) Spread(c);
        }

        /// <summary>
        /// The parts of a list entry's template that still stand at the default place each get a column of it, side by side from
        /// the left and anchored to its edges, so that they fill each clone, however big its list's layout group makes it; then the
        /// same within each part (a toggle's box holds its mark, a button its caption).
        /// </summary>
        static void Columns(Transform t)
        {
            var parts = t.Cast<Transform>().OfType<RectTransform>().Where(p => p.anchorMin == s_Middle && p.anchorMax == s_Middle
                && p.sizeDelta == s_DefaultSize && p.anchoredPosition == Vector2.zero).ToList();
            if (t.GetComponent<LayoutGroup>() == null)
                for (int i = 0; i < parts.Count; i++)
                {
                    parts[i].anchorMin = new Vector2((float)i / parts.Count, 0);
                    parts[i].anchorMax = new Vector2((float)(i + 1) / parts.Count, 1);
                    parts[i].sizeDelta = parts[i].anchoredPosition = Vector2.zero;
                }
            foreach (Transform c in t) Columns(c);
        }

        /// <summary>Gives the part the cell (x, y from the top-left corner of a parent of that size; width, height).</summary>
        static void Cell(RectTransform part, Vector2 size, float x, float y, float width, float height)
        {
            part.sizeDelta = new Vector2(width, height);
            part.anchoredPosition = new Vector2(x + width / 2 - size.x / 2, size.y / 2 - y - height / 2);
        }

        static readonly Vector2 s_Middle = new Vector2(0.5f, 0.5f);
        static readonly Vector2 s_DefaultSize = new Vector2(100, 100);

        // places: anchor min x, y, anchor max x, y, width and height (added to the anchors' span), the middle's
        // offset from the anchors (the pivot stays in the middle, where the parts sit); side panels run below the 80 px top bar,
        // the right-hand ones down to the 160 px bottom-right menu
        static readonly float[] s_Fill = { 0, 0, 1, 1, 0, 0, 0, 0 };
        static readonly float[] s_Left = { 0, 0, 0, 1, 360, -80, 180, -40 };
        static readonly float[] s_Right = { 1, 0, 1, 1, 360, -240, -180, 40 };
        static readonly float[] s_Top = { 0, 1, 1, 1, 0, 80, 0, -40 };
        static readonly float[] s_TopLeft = { 0, 1, 0, 1, 200, 80, 100, -40 };
        static readonly float[] s_Bottom = { 0.5f, 0, 0.5f, 0, 400, 60, 0, 30 };
        static readonly float[] s_BottomLeft = { 0, 0, 0, 0, 160, 60, 80, 30 };
        static readonly float[] s_BottomRight = { 1, 0, 1, 0, 360, 160, -180, 80 };
        static readonly float[] s_BesideRight = { 1, 0, 1, 1, 240, -240, -480, 40 };   // a panel shown with a right-hand one (a model's parts with the material editor, a border line's side with its drawing's), beside it
        static readonly float[] s_Dialog = { 0.5f, 0.5f, 0.5f, 0.5f, 960, 600, 0, 0 };

        /// <summary>A question's parts in its box (a dialog's, s_Dialog): the title (if it has one) at its top, the text under it, cancel left
        /// of sure under the text, the close button in its top right corner.</summary>
        static void Question(Transform box, string title, string text, string cancel, string sure, string close)
        {
            if (title != null) Place(box.Find(title), s_Top);
            Place(box.Find(text), new float[] { 0, 0, 1, 1, -80, -220, 0, 30 });
            Place(box.Find(cancel), new float[] { 0.5f, 0, 0.5f, 0, 240, 64, -160, 100 });
            Place(box.Find(sure), new float[] { 0.5f, 0, 0.5f, 0, 240, 64, 160, 100 });
            Place(box.Find(close), new float[] { 1, 1, 1, 1, 40, 40, -30, -30 });
        }

        static void Place(Transform t, float[] place)
        {
            var rt = t as RectTransform;
            if (rt == null) return;
            rt.anchorMin = new Vector2(place[0], place[1]);
            rt.anchorMax = new Vector2(place[2], place[3]);
            rt.sizeDelta = new Vector2(place[4], place[5]);
            rt.anchoredPosition = new Vector2(place[6], place[7]);
        }

        // ------------------------------------------------------------------ helpers

        /// <summary>The concrete classes of the program (Assembly-CSharp) deriving from baseType, by name.</summary>
        public static List<Type> PanelTypes(Type baseType)
        {
            Type[] types;
            try { types = baseType.Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t != baseType && baseType.IsAssignableFrom(t))
                        .OrderBy(t => t.FullName, StringComparer.Ordinal).ToList();
        }

        /// <summary>A root UI canvas (Canvas, CanvasScaler, GraphicRaycaster) named name.</summary>
        public static GameObject UICanvas(string name)
        {
            return new GameObject(name, typeof(RectTransform), typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        }

        static GameObject UIChild(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A panel object named after its class under parent, holding it; open: active in the scene (its manager closes it).</summary>
        static Component Panel(Transform parent, Type type, bool open)
        {
            var go = UIChild(parent, type.Name);
            if (!open) go.SetActive(false);
            string[] parts;
            if (s_PanelParts.TryGetValue(type, out parts)) AddParts(go, parts);
            if (s_FieldParts.TryGetValue(type.Name, out parts)) AddParts(go, parts);
            if (s_FadePanels.Contains(type.Name)) { go.AddComponent<CanvasGroup>(); go.AddComponent<UiappearAnmiEvent>(); }
            if (s_SlidePanels.Contains(type.Name)) go.AddComponent<PanelMoveXEvent>();
            return go.AddComponent(type);
        }

        static GameObject Overlay(string name, params Type[] components)
        {
            var go = UICanvas(name);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// A prefab's template under the inactive holder (assets are not active in a scene): its root holds
        /// type (if any); each part "A/B/C:Type1,Type2" makes that child path with those UI components.
        /// </summary>
        static GameObject Template(GameObject holder, string name, Type type, params string[] parts)
        {
            var go = UIChild(holder.transform, name);
            string[] fieldParts;
            if (type != null && s_FieldParts.TryGetValue(type.Name, out fieldParts)) AddParts(go, fieldParts);
            if (type != null) go.AddComponent(type);
            AddParts(go, parts);
            return go;
        }

        /// <summary>Each part "A/B/C:Type1,Type2" makes that child path under go (":Types": on go itself), with those UI (or engine) components.</summary>
        static void AddParts(GameObject go, params string[] parts)
        {
            foreach (var part in parts)
            {
                string path = part, comps = null;
                int colon = part.IndexOf(':');
                if (colon >= 0) { path = part.Substring(0, colon); comps = part.Substring(colon + 1); }
                var t = go.transform;
                if (path.Length > 0)
                    foreach (var n in path.Split('/'))
                    {
                        var c = t.Find(n);
                        t = c != null ? c : UIChild(t, n).transform;
                    }
                if (comps != null)
                    foreach (var cn in comps.Split(','))
                    {
                        var ct = typeof(Button).Assembly.GetType("UnityEngine.UI." + cn.Trim()) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + cn.Trim())
                                 ?? typeof(UIView).Assembly.GetType(cn.Trim()) ?? typeof(UITexture).Assembly.GetType(cn.Trim());
                        if (ct == null) { Debug.LogWarning("start: no component type " + cn); continue; }
                        var c = t.gameObject.GetComponent(ct) ?? t.gameObject.AddComponent(ct);
                        UIDefaults.AddDefaultParts(c);     // a button's label, a field's text ... as the editor's UI menu makes them
                    }
            }
        }

        /// <summary>
        /// Prefabs that scene 0's panels instantiate from GameObject fields: (panel, field, root components,
        /// child parts), read from the code that uses each clone (GetComponent on it, Find of its parts).
        /// </summary>
        static readonly object[][] s_PersonalPrefabs =
        {
            P(typeof(ActivityPanel), "buttonPrefab", new[] { typeof(Image), typeof(Button) }, "Text:Text"),
            P(typeof(CategorySelectPanel), "Level1ContentPrefab", new[] { typeof(VerticalLayoutGroup) }),
            P(typeof(CategorySelectPanel), "TitlecategoryPrefab", new[] { typeof(Button) }),
            P(typeof(CategorySelectPanel), "Level2ContentPrefab", new[] { typeof(HorizontalLayoutGroup) }),
            P(typeof(CategorySelectPanel), "categoryPrefab", new[] { typeof(Button) }),
            P(typeof(CategorySelectPanel), "Line", new[] { typeof(CanvasGroup), typeof(UiappearAnmiEvent) }),
            // a photo thumbnail: the picture sits in a mask, the thumbnail's first child (AddPictureBack sizes it)
            P(typeof(CreateProductPanel), "photoPrefab", new[] { typeof(Image), typeof(Button) }, "Mask:Image,Mask", "Mask/Photo:RawImage"),
            P(typeof(CreateProductPanel), "SelectPrefab", new[] { typeof(ToggleGroup), typeof(SingleProductFilterItem) }),
            P(typeof(CreateProductPanel), "ColorSelectPrefab", new[] { typeof(ToggleGroup), typeof(SingleProductFilterItem) }),
            P(typeof(CustomDetailsPanel), "solutionPrefab", new[] { typeof(SolutionButtonNode) }),
            P(typeof(CustomDetailsPanel), "renderImagePrefab", new[] { typeof(RenderImageButtonNode) }),
            P(typeof(CustomDetailsPanel), "quotationPrefab", null, "Time:Text", "Parent/QuotationName/Input:Text", "Parent/Price/Input:Text",
                "Parent/Num/Input:Text", "Parent/Download/Excel:Button", "Parent/Download/PDF:Button", "Parent/Download/PPT:Button"),
            P(typeof(CustomerDataInfoPanel), "CompanyLicencePrefab", new[] { typeof(VerticalLayoutGroup), typeof(CompanyLicenseItem) }),
            P(typeof(EditQuotationRemarkPanel), "RemarkPrefab", new[] { typeof(QuotationRemarkPrefabNode) }),
            P(typeof(EditQuotationRemarkPanel), "PaymentPrefab", new[] { typeof(QuotationPaymentPrefabNode) }),
            P(typeof(HouseAuditPanel), "SolutionPrefab", new[] { typeof(SolutionStoreItemNode) }),
            P(typeof(PersonSoluionPanel), "solutionPrefab", new[] { typeof(SolutionButtonNode) }),
            P(typeof(PersonHomePanel), "customItemPrefab", new[] { typeof(Image), typeof(Button) }, "CustomerName:Text", "Category:Text", "Number:Text", "UpdateTime:Text"),
            P(typeof(SaveWithSolutionPanel), "imagePrefab", new[] { typeof(Image) }, "BGMask/Image:Image", "BGMask/Text:Text", "select"),
            P(typeof(ShowImagesPanel), "RightImagePrefab", new[] { typeof(Toggle) }, "Image:Image"),
            P(typeof(ShowSingleProduct), "productSummariesPrefab", null, "3D:Button", "Add:Button", "Bottom/crossPriceText:Text", "Bottom/finnalPriceText:Text",
                "MaskImage/contentImage:RawImage", "Vipmask", "brand:RawImage", "idText:Text", "new"),
            P(typeof(SingleProductScanImagePanel), "productSummariesPrefab", null, "3D:Button", "Add:Button", "Bottom/crossPriceText:Text", "Bottom/finnalPriceText:Text",
                "MaskImage/contentImage:RawImage", "Vipmask", "brand:RawImage", "idText:Text"),
            P(typeof(SingleDetailItem), "priceCellPrefab", new[] { typeof(PriceDetailNode) }, "detailParent/txtPrefab:Text"),
            P(typeof(SingleDetailItem), "titlePrefab", new[] { typeof(GridLayoutGroup), typeof(Text) }),
            P(typeof(SingleDetailItem), "setContentPrefab", new[] { typeof(GridLayoutGroup) }),
            P(typeof(SingleDetailItem), "contentTitlePrefab", new[] { typeof(Button), typeof(PriceOptionButtonNode) }, "Image:Image", "Text:Text"),   // its chosen mark and caption (PriceOptionButtonNode)
            P(typeof(SingleDetailItem), "contentPrefab", new[] { typeof(Button), typeof(PriceOptionButtonNode) }, "Image:Image", "Text:Text"),   // its chosen mark and caption (PriceOptionButtonNode)
            P(typeof(SingleProductFilter), "ColorPrefab", new[] { typeof(ToggleGroup), typeof(SingleProductFilterItem) }),
            P(typeof(SingleProductFilter), "FilterPrefab", new[] { typeof(ToggleGroup), typeof(SingleProductFilterItem) }),
            P(typeof(SingleProductFilter), "BrandLine", new[] { typeof(ToggleGroup), typeof(SingleProductFilterItem) }),
            P(typeof(SingleSelectCustomerPanel), "customItemPrefab", null, "timer:Text", "title:Text"),
            P(typeof(SolutionStorePanel), "SolutionPrefab", new[] { typeof(SolutionStoreItemNode) }),
        };

        /// <summary>Panels that animate in and out (their code gets the animation component on their own object), by class name.</summary>
        static readonly HashSet<string> s_FadePanels = new HashSet<string>
        {
            "AbortUsPanel", "AddLicencePanel", "CADCommitAndDownloadPanel", "CADExportPanel", "CategorySelectPanel",
            "CreateCustomPanel", "CreateDesignCustomerPanel", "CreateProductPanel", "EditQuotationRemarkPanel",
            "GenerateKrPanoNavUrlPanel", "GetPermissionPanel", "NewBuildPanel", "PictureLibraryPanel", "ProductShow3DPanel", "PutTheChairPanel",
            "RenderCreateLightPanel", "SaveWithEditPanel", "SaveWithSolutionPanel", "SelectCutomerPanel", "ShareHousePanel",
            "ShowCyleLixQRPanel", "SingleSelectCustomerPanel", "UpdatePanel",
        };

        static readonly HashSet<string> s_SlidePanels = new HashSet<string>
        {
            "CustomDetailsPanel", "CustomerDataInfoPanel", "HouseAuditPanel", "RenderMangerPanel",
            "SingleDetailItem", "SingleProductScanImagePanel",
        };

        /// <summary>Prefabs that scene 1's panels instantiate from GameObject fields (as s_PersonalPrefabs).</summary>
        static readonly object[][] s_DesignPrefabs =
        {
            P(typeof(TormeTia.ChangeMatPanel), "CatePrefabs", new[] { typeof(Toggle), typeof(ToggleGroup) }, "arrow:Image"),   // a category with its arrow
            P(typeof(ChangeMatNodePanel), "nodePrefab", new[] { typeof(Image), typeof(Button) }, "Text:Text"),   // a part of the model, by its number
            P(typeof(GenerateKrPanoNavUrlPanel), "PanoImageprefab", new[] { typeof(KrPanoPrefab) }),
            // a catalogue tile: thumbnail "Image", brand "logo" (its picture "logo/logo"), VIP badge, multi-material mark, id and hover tip
            // (ShowProductTip: the tip, favourite star and, for model testers, the pass / fail buttons shown while the pointer is over it)
            P(typeof(LeftMenuManger), "productPerfab", new[] { typeof(Image), typeof(Button), typeof(ShowProductTip), typeof(DragProductItem) }, "Text:Text", "mask:Image", "Image:Image",
                "logo:Image", "logo/logo:RawImage", "Vip:Image", "mutiMat:Image", "recordID:Text", "recordID/ID", "recordID/ButtonImageUrl", "Tip:MouseEnterOrExit", "Tip/Big", "Fav:Image,Button", "Logo/logo:RawImage",
                "testPassBtn:Image,Button", "testNotPassBtn:Image,Button", "NewTag:Image"),
            P(typeof(LeftMenuManger), "MineNoBtn", new[] { typeof(Image), typeof(Button), typeof(LeftMenuCtor) }, "Text:Text"),
            P(typeof(LeftMenuManger), "filtShowButton", new[] { typeof(TormeTia.LeftMenuFilterNode) }),
            P(typeof(LeftMenuManger), "filtButton", new[] { typeof(Image), typeof(Button) }, "Text:Text"),
            P(typeof(LeftMenuManger), "filtTitleText", new[] { typeof(Text) }),
            P(typeof(LeftMenuManger), "filterContentPanel", new[] { typeof(GridLayoutGroup) }),    // a filter's choices (filtButton) in rows
            P(typeof(PutTheChairPanel), "chairPrefab", null, "TitleText:Text", "Mask:Image,Button", "Mask/Image:Image", "selectedGObj", "LoadingAngle"),
            P(typeof(YeZhuSolutionPanel), "imagePrefab", new[] { typeof(Image) }, "BGMask/Image:Image", "BGMask/Text:Text", "select"),
            P(typeof(PictureLibraryPanel), "picturePrefab", new[] { typeof(PictureLibraryNode) }, "LoadText/Text:Text", "ShowBigTip/Text:Text",   // the captions under LoadText (progress) and ShowBigTip ("view")
                "ShowBigTip:CanvasGroup,ButtonFadeAnimiEvent", "infoBtn:Image",    // the "view" tip fades; the info button's picture swaps
                "LoadingImage", "loadingServeImage:Image", "borderGObj", "ImageShow:Image", "maskImage:Image"),   // its loading marks, border, picture and mask
            P(typeof(RenderCreateLightPanel), "ImageSelectPrefab", new[] { typeof(RenderImageItemNode) }),
            P(typeof(RenderImageLightSettingPanel), "LightPrefab", new[] { typeof(DragLight), typeof(RenderDragLightPrefabNode) }),
            P(typeof(RenderImagePanel), "SaveCameraPrefab", new[] { typeof(SaveCameraPrefabNode) }),
            P(typeof(RenderImagePanel), "ImageSelectPrefab", new[] { typeof(RenderImageItemNode) }),
            P(typeof(RenderImagePanel), "CusRenderLightPrefab", new[] { typeof(CusRenderlightNode) }),
            P(typeof(RenderImagePanel), "ResolutionPrefab", new[] { typeof(Toggle), typeof(ResolutionPrefabNode) }),
            P(typeof(RenderImagePanel), "ProportionPrefab", new[] { typeof(Toggle) }),
            P(typeof(RenderVideoPanel), "RenderLocusPrefab", new[] { typeof(RenderLocusNode) }),
            P(typeof(RenderVideoPanel), "ResolutionPrefab", new[] { typeof(Toggle), typeof(ResolutionPrefabNode) }),
            P(typeof(RenderVideoPanel), "ProportionPrefab", new[] { typeof(Toggle) }),
            P(typeof(RenderVideoPanel), "ImageSelectPrefab", new[] { typeof(RenderImageItemNode) }),
            P(typeof(RenderVideoPanel), "CusRenderLightPrefab", new[] { typeof(CusRenderlightNode) }),
            P(typeof(SaveWithEditPanel), "imagePrefab", new[] { typeof(Image) }, "BGMask/Image:Image", "BGMask/Text:Text", "select"),
            P(typeof(SelectCutomerPanel), "customItemPrefab", null, "timer:Text", "title:Text"),
            P(typeof(SelectVideoRecordPanel), "VideoRecord_prefab", new[] { typeof(VideoRecordNode) }),
            P(typeof(ShareHousePanel), "imagePrefab", new[] { typeof(ShareAIRoomItem) }),
            P(typeof(AIRoomPanel), "itemPrefab", new[] { typeof(Image), typeof(DragAIRoomImage) }, "Image:Image"),   // an AI sample room's tile with its picture
        };

        static object[] P(Type panel, string field, Type[] root, params string[] parts) { return new object[] { panel, field, root, parts }; }

        /// <summary>The prefab view Resources/Prefabs/name (null when there is none); its program parts' GameObject fields that have views of their own (<class>.<field>) point at those.</summary>
        static GameObject ViewPrefab(string name)
        {
            var view = Resources.Load<GameObject>("Prefabs/" + name);
            if (view != null)
                foreach (var c in view.GetComponentsInChildren<MonoBehaviour>(true))
                    foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    {
                        var own = f.FieldType == typeof(GameObject) ? ViewPrefab(c.GetType().Name + "." + f.Name) : null;
                        if (own != null) f.SetValue(c, own);
                    }
            return view;
        }

        /// <summary>Makes each listed prefab's template under holder and points the panel's field at it.</summary>
        static void Prefabs(GameObject holder, Dictionary<Type, Component> panels, object[][] table)
        {
            foreach (var row in table)
            {
                Component panel;
                if (!panels.TryGetValue((Type)row[0], out panel)) continue;
                var field = (string)row[1];
                // a template with parts of its own is a view (Resources/Prefabs/<panel>.<field>), as are its own prefabs (<class>.<field>)
                var view = ViewPrefab(panel.GetType().Name + "." + field);
                if (view != null) { SetField(panel, field, view); continue; }
                var go = UIChild(holder.transform, panel.GetType().Name + "." + field);
                if (row[2] != null) foreach (var t in (Type[])row[2]) go.AddComponent(t);
                AddParts(go, (string[])row[3]);
                foreach (var c in go.GetComponents<Component>()) UIDefaults.AddDefaultParts(c);
                SelfItem(go);
                // a catalogue tile's tap is its own button (DragProductItem.ClickBtn: a tap places the product)
                if (go.GetComponent<DragProductItem>() != null) go.GetComponent<DragProductItem>().ClickBtn = go.GetComponent<Button>();
                // its tip with the tip's buttons (favourite, a tester's pass / fail) shows while the pointer is over it (ShowProductTip),
                // its VIP badge and "new" tag as its product has them: all hidden till then
                if (go.GetComponent<ShowProductTip>() != null)
                    foreach (var part in new[] { "Tip", "Fav", "testPassBtn", "testNotPassBtn", "Vip", "NewTag" }) go.transform.Find(part).gameObject.SetActive(false);
                SetField(panel, field, go);
            }
        }

        /// <summary>
        /// Children that panels look up by path in Init (transform.Find("…")), as their prefabs hold them;
        /// read from the code. Panels not listed find all they need through their wired fields.
        /// </summary>
        static readonly Dictionary<Type, string[]> s_PanelParts = new Dictionary<Type, string[]>
        {
            { typeof(HomePanel), new[] { "Bttom/RegisterBtn:Button", "Bttom/LoginBtn:Button" } },
            { typeof(LoginPanel), new[] { "Top/CloseBtn:Button", "Center/PhoneInput:InputField", "Center/Check/CheckInput:InputField", "Center/Check/VeriCodeBtn:Button", "Center/LoginBtn:Button" } },
            { typeof(RegisterPanel), new[] { "VersionText:Text", "Bottom/RegisterBtn:Button", "Top/CloseBtn:Button",
                "CenterPoint/PhoneInput:InputField", "CenterPoint/InviteInput:InputField", "CenterPoint/CheckImage/CheckInput:InputField", "CenterPoint/CheckImage/VeriCodeBtn:Button" } },
            { typeof(CustomerDataInfoPanel), new[] { "editorBtn:Button" } },    // its label reads "edit" / "save"
            { typeof(ActivityPanel), new[] { "NoRecords:Image" } },       // the "no reminders" picture (SetNoRecordMsg paints it)
            { typeof(ClickSunPanel), new[] { "center/brightToggle", "center/OutDoorGroup" } },
            { typeof(HouseClickMessagePanel), new[] { "favroiteBtn/Image:Image" } },   // the favourite star (ChangeFavrioutSprite)
            { typeof(ClickFurnitureGroupPanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(ClickWinsowAndDoorMessag3DPanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(HouseClickYaoXian3DPanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(HouseClickTiJiaoXian3DPanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(CiZhuanViewMessagePanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(ClickDoorPanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(HouseChickWallDecorMessagePanel), new[] { "favroiteBtn/Image:Image" } },
            { typeof(HouseChickScuplature3DPanel), new[] { "favrioutBtn/Image:Image" } },     // its favourite button's field is favrioutBtn
            { typeof(HouseChick3DFurrMessagePanel), new[] { "favrioutBtn/Image:Image" } },    // the furred ceiling's panel, likewise
            // the "no result" picture with its message (Init clears the Text under it, the page fill sets both)
            { typeof(ShowSingleProduct), new[] { "showResult:Image", "showResult/Text:Text" } },
            { typeof(LeftMenuManger), new[] { "parent/Page", "filterPanel/FilterLoadingAlert" } },     // the product list's first page under parent; the filter's loading notice
            { typeof(SingleProductScanImagePanel), new[] { "showResult:Image" } },    // the "no result" picture
            // the render panels' lists (made while running): the resolutions and own light settings in a column, the ratios,
            // light packages, outdoor pictures and saved camera places in a row
            { typeof(RenderVideoPanel), new[] { "ResolutionTrans:ToggleGroup,VerticalLayoutGroup", "ProportionTrans:ToggleGroup,HorizontalLayoutGroup",
                "LightTrans:ToggleGroup,HorizontalLayoutGroup", "CusLightTrans:ToggleGroup,VerticalLayoutGroup", "OutsideImageTrans:ToggleGroup,HorizontalLayoutGroup" } },
            { typeof(RenderCreateLightPanel), new[] { "LightTrans:ToggleGroup,HorizontalLayoutGroup" } },
            // the render panel's preview holds the crop frame "CutBG" and its breathing border "Panding" side by
            // side (setSafeFrames); its resolution choices are one ToggleGroup (BeginRenderBtnClick asks it), and so are
            // its ratios, light packages, own light settings and outdoor pictures
            { typeof(RenderImagePanel), new[] { "center3Dpanel/CutBG:Image", "center3Dpanel/Panding:Image", "ResolutionTrans:ToggleGroup,VerticalLayoutGroup",
                "ProportionTrans:ToggleGroup,HorizontalLayoutGroup", "LightTrans:ToggleGroup,HorizontalLayoutGroup", "CusLightTrans:ToggleGroup,VerticalLayoutGroup",
                "OutsideImageTrans:ToggleGroup,HorizontalLayoutGroup", "SaveCameraTrans:HorizontalLayoutGroup" } },
            // the top bar's buttons hold an icon "Image" and a caption "Text" (TopOpratePanel recolours and swaps them)
            { typeof(TopOpratePanel), new[] { "drawRoomBtn/Image:Image", "drawRoomBtn/Text:Text", "drawWallBtn/Image:Image", "drawWallBtn/Text:Text",
                "planedisBtn/Image:Image", "planedisBtn/Text:Text", "planeLockBtn/Image:Image", "planeLockBtn/Text:Text", "worldLockBtn/Image:Image",
                "worldLockBtn/Text:Text", "ShowFasBtn/Image:Image", "ShowFasBtn/Text:Text", "planAndWorldBtn/Image:Image" } },
            // the wall panel's thickness buttons: a caption button and an underline button each (recoloured by thickness)
            { typeof(Click2dWallpanel), new[] { "thickness100Btn:Text", "thickness240Btn:Text", "thickness100LineBtn:Image", "thickness240LineBtn:Image" } },
            // the picture library's tab buttons carry a caption (Close recolours and refonts it)
            { typeof(PictureLibraryPanel), new[] { "RenderBtn/Text:Text", "ShotBtn/Text:Text", "CADshotBtn/Text:Text", "VideoBtn/Text:Text",
                "NoPhotoRender:Image", "NoPhotoShot:Image", "NoPhotoCAD:Image", "NoPhotoVideo:Image" } },   // and each tab's "no pictures" picture (Open localises it)
            // the tour panel's rows (a column of them) share the cover choice through the group beside their list (KrPanoPrefab.Start)
            { typeof(GenerateKrPanoNavUrlPanel), new[] { "FirstLookGrouop:ToggleGroup", "parent:VerticalLayoutGroup" } },
            // lists made while running: the AI sample rooms, the clients, the video templates, a model's parts and the chair
            // rows in a column; the pictures of the save and share dialogs and the owner's design in a row
            { typeof(AIRoomPanel), new[] { "content:VerticalLayoutGroup" } },
            { typeof(SelectCutomerPanel), new[] { "viewParent:VerticalLayoutGroup" } },
            { typeof(SelectVideoRecordPanel), new[] { "VideoRecord_content:VerticalLayoutGroup" } },
            { typeof(ChangeMatNodePanel), new[] { "content:VerticalLayoutGroup" } },
            { typeof(PutTheChairPanel), new[] { "chairParent:HorizontalLayoutGroup" } },
            { typeof(SaveWithEditPanel), new[] { "content:HorizontalLayoutGroup" } },
            { typeof(ShareHousePanel), new[] { "content:HorizontalLayoutGroup" } },
            { typeof(YeZhuSolutionPanel), new[] { "imageParent:HorizontalLayoutGroup" } },
            // the product details' price options (UpdatePriceOptions adds each option's title and its grid of buttons) in a column
            { typeof(SingleDetailItem), new[] { "priceParent:VerticalLayoutGroup" } },
            // its item template is the first child of its parent field, a grid of the items made from it
            { typeof(MultipleFurniturePanel), new[] { "Top/CloseBtn:Button", "parent:GridLayoutGroup", "parent/Item:Image,Button", "parent/Item/BottomBg/idTxt:Text", "parent/Item/BottomBg/nameTxt:Text", "parent/Item/Content:Image" } },
        };

        /// <summary>
        /// Children named after a field that the code asks for an extra component (the animation, a
        /// CanvasGroup) besides the field's own type, by class name: "field:Components".
        /// </summary>
        static readonly Dictionary<string, string[]> s_FieldParts = new Dictionary<string, string[]>
        {
            { "ChangeMatPadPanel", new[] { "FavPanel:PanelMoveXEvent", "MatCateSubPanel:PanelMoveXEvent", "MatsCatePanel:PanelMoveXEvent", "MatsPanel:PanelMoveXEvent", "MinePanel:PanelMoveXEvent", "SearchPanel:PanelMoveXEvent" } },
            { "ChangeMatPanel", new[] { "MatCateContentTrans:ToggleGroup,VerticalLayoutGroup", "MatCateSubContentTrans:ToggleGroup,VerticalLayoutGroup", "FavPanel:PanelMoveXEvent", "MatCateSubPanel:PanelMoveXEvent", "MatsCatePanel:PanelMoveXEvent", "MatsPanel:PanelMoveXEvent", "MinePanel:PanelMoveXEvent", "SearchPanel:PanelMoveXEvent" } },
            { "ClickPhotoPanel", new[] { "UpGraphPanel:CanvasGroup,UiappearAnmiEvent" } },
            // the tabs: the first child of each is its selected marker, the label comes after it (ViewButtonState)
            { "CustomDetailsPanel", new[] { "quotationBtn/Selected:Image", "quotationBtn:Button", "renderBtn/Selected:Image", "renderBtn:Button",
                "solutionBtn/Selected:Image", "solutionBtn:Button" } },
            { "DragImage", new[] { "dragimage:Image,CanvasGroup", "dragimage/buyBtn:Image,Button", "dragimage/cancelBtn:Image,Button", "dragimage/alertGObj/alertText:Text", "dragimage/alertGObj/alertArrowGObj" } },   // the picture carries its buy and cancel buttons and hint
            { "My3DDragArrow", new[] { "arrowNumText:Text" } },   // the drag's number label (SetText writes the angle or length in it)
            // the angle dial: the camera mark (its handle follows the mark's first child) and the view cone (a filled Image)
            { "RenderAngleScalerController", new[] { "cameraImage/Tip", "fovImage:Image" } },
            { "RenderVideoAngleScalerController", new[] { "cameraImage/Tip", "fovImage:Image" } },   // the dragged picture (ShowItem sets its sprite and tint)
            // the video panel's pitch dial: its cone and handle are buttons holding a dial each (SetRightPanel locks both in focus mode)
            { "RenderVideoRightPanel", new[] { "CameraAngleSlider/fovImage:Image,Button,RenderVideoAngleScalerController", "CameraAngleSlider/m_Hander:Image,Button,RenderVideoAngleScalerController" } },
            { "HouseAuditPanel", new[] { "MaskBG:CanvasGroup,UiappearAnmiEvent" } },
            { "GetPermissionCtl", new[] { "PhotoTrans:Image", "MaskPhotoTrans:Image" } },
            { "LeftMenuManger", new[] { "BiggerShow:CanvasGroup,UiappearAnmiEvent,BigShowEnterOrExit", "showItem:PanelMoveXEvent", "threePanel:PanelMoveXEvent" } },
            // its pages fade in and out (AnimiOpen/AnimClose, HomeAnimiOpen/HomeAnimClose); the designs page holds its list; the product
            // and design-store tabs' pages slide in over the home tab's pages (which stay where they are)
            { "PersonHomePanel", new[] { "HomePanel:CanvasGroup", "basicGameObject:CanvasGroup", "clientInfoGameObject:CanvasGroup",
                "personSolutionGameObject:CanvasGroup,PersonSoluionPanel", "personSolutionGameObject/noRecord:Image", "ProductPanel:CanvasGroup", "SolutionPanel:CanvasGroup",
                "NoRecords:Image" } },   // the designs list's "no designs" picture
            // the 2D and 3D menus are their own scripts (RightBottomBase, RightBottom3DPanel) on those objects
            { "RenderImageLightSettingPanel", new[] { "MoreColorTog:Image",    // its colour is the picker's start colour
                "MianguangLightTrans:HorizontalLayoutGroup", "SpotLightTrans:HorizontalLayoutGroup",   // the lights to drag into the room, in rows
                "SunLocateDragBtn:RenderAngleScalerController", "SunAngleDragBtn:RenderAngleScalerController" } },   // the sun's two dial handles (AutoSunTog places and locks them)
            { "RightBottomPanel", new[] { "menu2dPanel:CanvasGroup,UiappearAnmiEvent,RightBottomBase", "menu3dPanel:CanvasGroup,UiappearAnmiEvent,RightBottom3DPanel" } },
            { "SaveWithEditPanel", new[] { "menu2dPanel:CanvasGroup,UiappearAnmiEvent" } },
            { "ShowSingleProduct", new[] { "MaskBG:CanvasGroup,UiappearAnmiEvent", "orderBtn:CanvasGroup" } },
            { "SingleDetailItem", new[] { "orderBtn:CanvasGroup", "showPriceGame:CanvasGroup,UiappearAnmiEvent" } },
            { "SolutionStorePanel", new[] { "MaskBG:CanvasGroup,UiappearAnmiEvent" } },
            { "TopOpratePanel", new[] { "_3dLastBtn:CanvasGroup", "_3dNextBtn:CanvasGroup", "lastBtn:CanvasGroup", "nextBtn:CanvasGroup", "selectwallpanel:CanvasGroup,UiappearAnmiEvent" } },
        };

        /// <summary>
        /// The parts of panels and prefabs that are program classes: a serialized field whose type is a
        /// program component (not a panel, not one of the scenes' own objects) points, in the editor, at a
        /// child of the prefab holding that class. The wiring points such fields at the scene's instance
        /// where there is one; where there is none, this adds the child (named after the field), and does
        /// the same for the new parts' fields, a few levels down.
        /// </summary>
        static void AddProgramParts(IEnumerable<GameObject> roots)
        {
            var present = new HashSet<Type>();
            var work = new List<Component>();
            foreach (var r in roots)
                foreach (var c in r.GetComponentsInChildren<Component>(true))
                {
                    present.Add(c.GetType());
                    work.Add(c);
                }
            for (int depth = 0; depth < 3 && work.Count > 0; depth++)
            {
                var next = new List<Component>();
                foreach (var c in work)
                {
                    if (c == null || !IsProgram(c.GetType())) continue;
                    for (var t = c.GetType(); t != null && IsProgram(t); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            var ft = f.FieldType;
                            if (!typeof(MonoBehaviour).IsAssignableFrom(ft) || !IsProgram(ft) || ft.IsAbstract || ft.ContainsGenericParameters) continue;
                            if (!(f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true))) continue;
                            if (f.IsDefined(typeof(HideInInspector), true) || f.GetValue(c) as UnityEngine.Object != null) continue;
                            if (present.Contains(ft) && !s_OwnParts.Contains(ft) || IsSceneClass(ft)) continue;
                            var child = c.transform.Find(f.Name);
                            var go = child != null ? child.gameObject : new GameObject(f.Name, c.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
                            go.transform.SetParent(c.transform, false);
                            string[] fieldParts;
                            if (s_FieldParts.TryGetValue(ft.Name, out fieldParts)) AddParts(go, fieldParts);
                            var part = go.GetComponent(ft) ?? go.AddComponent(ft);
                            f.SetValue(c, part);
                            present.Add(ft);
                            next.Add(part);
                        }
                }
                work = next;
            }
        }

        /// <summary>Widgets each panel has its own copy of in its prefab (a pager per list), never one shared instance.</summary>
        static readonly HashSet<Type> s_OwnParts = new HashSet<Type> { typeof(PageManager), typeof(PageController), typeof(PictureLibraryPage),
            typeof(DropDownTemplate), typeof(OptionSelector), typeof(AssortPanelCtl),   // and a suggestion list and city picker per search panel, a suggestions list per click panel
            typeof(RenderAngleScalerController), typeof(RenderVideoAngleScalerController) };   // and a pitch dial per render panel (not the light setting's sun handles)

        static bool IsProgram(Type t) { return t.Assembly == typeof(UIView).Assembly; }

        /// <summary>Classes that are objects of a scene in their own right (panels, managers, singletons): never made as parts.</summary>
        static bool IsSceneClass(Type t)
        {
            foreach (var b in new[] { typeof(UIView), typeof(UIBase), typeof(MobileUIBase), typeof(LeftSingleBase) })
                if (b.IsAssignableFrom(t)) return true;
            return s_SceneClasses.Contains(t);
        }

        static readonly HashSet<Type> s_SceneClasses = new HashSet<Type>();

        /// <summary>Whether scene 0's panels start hidden (a later load of the scene, BuildPersonal).</summary>
        static bool s_PanelsHidden;

        /// <summary>The template's node components name the prefab's root as their "item" (as the prefab does).</summary>
        static GameObject SelfItem(GameObject template)
        {
            foreach (var c in template.GetComponents<MonoBehaviour>())
            {
                var f = c.GetType().GetField("item", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null && f.FieldType == typeof(GameObject)) f.SetValue(c, template);
                // a field named after a control the root holds is that control (ResolutionPrefabNode.Toggle: the item's own toggle)
                foreach (var own in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (typeof(Component).IsAssignableFrom(own.FieldType) && own.Name == own.FieldType.Name && template.GetComponent(own.FieldType) != null)
                        own.SetValue(c, template.GetComponent(own.FieldType));
            }
            return template;
        }

        static Sprite BlankSprite(string name)
        {
            var tex = new Texture2D(430, 270);
            var s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        /// <summary>
        /// Each pager's jump box is a row of its own (PageManager.RefreshPageState hides and shows
        /// jumpPageField.transform.parent, not the pager).
        /// </summary>
        static void NestPagers(IEnumerable<GameObject> roots)
        {
            foreach (var r in roots)
                foreach (var pager in r.GetComponentsInChildren<PageManager>(true))
                    if (pager.jumpPageField == null) Nest(pager, "jumpPageField", "JumpBox/jumpPageField:InputField");
        }

        /// <summary>Makes the part "A/B/C:Type" under the panel and points the panel's field at the part's component.</summary>
        /// <summary>The big picture of a catalogue or suggestion tile, hidden until the pointer is over a tile (the parts MouseEnterOrExit.SetObj finds).</summary>
        static GameObject BiggerShow(Transform parent)
        {
            var big = UIChild(parent, "BiggerShow");
            AddParts(big, "BG/Image:Image", "BG/Image/Loading", "BG/Image/logo/logo:RawImage", "TextPar/NameText:Text", "TextPar/BrandText:Text",
                "TextPar/SizeText:Text", "TextPar/MatTextView/Viewport/Content/MatText:Text", "PricePar/PriceText:Text");
            big.SetActive(false);
            return big;
        }

        static void Nest(Component panel, string field, string part)
        {
            AddParts(panel.gameObject, part);
            int colon = part.IndexOf(':');
            var t = panel.transform.Find(part.Substring(0, colon));
            var f = panel.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            SetField(panel, field, t.gameObject.GetComponent(f.FieldType));
        }

        /// <summary>A field pointed at the part its view lays in another (path under the panel); the object the wiring made for it
        /// beside them (it looks among the panel's own children) is dropped.</summary>
        static void Renest(Component panel, string field, string path)
        {
            if (panel.transform.Find(field) != null) UnityEngine.Object.DestroyImmediate(panel.transform.Find(field).gameObject);
            var f = panel.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            SetField(panel, field, panel.transform.Find(path).gameObject.GetComponent(f.FieldType));
        }

        /// <summary>A handler the scene's Inspector binds to a button's click (a persistent call, kept in clones: no caller in the code).</summary>
        static void Bind(Button button, Component target, string method, string argument = null)
        {
            if (!PersistentCalls.Add(button.onClick, target, method, argument)) Debug.LogWarning("start: no handler " + target.GetType().Name + "." + method);
        }

        static void SetField(object target, string field, object value)
        {
            var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) { Debug.LogWarning("start: no field " + target.GetType().Name + "." + field); return; }
            f.SetValue(target, value);
        }
    }
}
