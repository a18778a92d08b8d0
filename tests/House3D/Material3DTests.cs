using System.Linq;
using StandIn;
using TormeTia;
using UnityEngine;
using Xunit;

/// <summary>A model's materials changed from a product's panel in the 3D view.</summary>
public class Material3DTests
{
    static HouseChick3DEventPanel TapSofa(ProgramHarness program)
    {
        House3DSteps.CameraIntoRoom(program);
        var sofa = ShareMethods.GetProduct3DGObj(House3DSteps.SofaGUID);
        // the sofa's right end
        House3DSteps.DoubleTapAt(program, sofa.transform.position + new Vector3(0.9f, 0.4f, 0));
        Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30));
        return UIBaseManger.GetWindow<HouseChick3DEventPanel>();
    }

    // the owner's double tap on the (mini-version) sofa in 3D opens its 3D panel, whose
    // material button opens the material editor on that sofa
    [Fact]
    public void OwnersSofaPanelOpensTheMaterialEditor()
    {
        using (var program = House3DSteps.Open3D())
        {
            var panel = TapSofa(program);
            Assert.True(panel.editMatBtn.gameObject.activeInHierarchy);
            Assert.Equal(House3DSteps.SofaGUID + "_3D", CHouse3D.cHouse3D.currentChooseProduct.name);
            Person.Click(panel.editMatBtn.gameObject);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<ChangeMatPanel>(), 30));
            // the click that opened the editor leaves the model's parts open (it is no tap on the 3D view), and
            // the editor's categories, beside the parts, are reached where they show
            program.Frames(5);
            Assert.True(ProgramHarness.Shown<ChangeMatNodePanel>(), "the model's parts closed");
            var editor = UIBaseManger.GetWindow<ChangeMatPanel>();
            Person.Click(editor.MatCateContentTrans.GetComponentsInChildren<UnityEngine.UI.Text>().First(t => t.text == "Floors").GetComponentInParent<UnityEngine.UI.Selectable>().gameObject);
            Assert.True(program.RunUntil(() => editor.MatCateSubContentTrans.GetComponentsInChildren<UnityEngine.UI.Text>().Any(t => t.text == "Wood floors"), 100), "Floors' sub-categories not shown");
        }
    }

    // in the material editor the sofa's part, a category, its sub-category and a material
    // put that material on the part; "complete" keeps it in the sofa's record and the saved design
    [Fact]
    public void MaterialPickedInTheEditorIsKeptInTheSavedDesign()
    {
        using (var program = House3DSteps.Open3D())
        {
            var requests = SaveRenderSteps.Requests(program);
            Person.Click(TapSofa(program).editMatBtn.gameObject);
            var editor = UIBaseManger.GetWindow<ChangeMatPanel>();
            PickItem(program, editor.MatCateContentTrans, "Floors");
            PickItem(program, editor.MatCateSubContentTrans, "Wood floors");
            Person.Click(UIBaseManger.GetWindow<ChangeMatNodePanel>().content.GetChild(0).gameObject);   // the first part, where it shows beside the editor
            var part = ShareMethods.GetProduct3DGObj(House3DSteps.SofaGUID).GetComponentsInChildren<Renderer>(true).First(r => r.material != null);
            PickItem(program, editor.MatPageCtl.content, "Oak plank floor");
            var oak = editor.MatPageCtl.Materials.First(m => m.Name == "Oak plank floor").ImageU3DUrl;
            Assert.True(program.RunUntil(() => part.material.mainTexture != null && part.material.mainTexture.name == oak, 100));   // its texture
            Person.Click(editor.completeBtn.gameObject);
            var sofa = ShareMethods.GetProductDataByGUID(House3DSteps.SofaGUID);
            Assert.Equal(30001, Assert.Single(sofa.miniModelChangeMat).matLibraryID);

            var saved = SaveRenderSteps.StoredJson(program, SaveRenderSteps.Save(program, requests));
            var savedSofa = saved["RoomProductDtoList"].First(p => (string)p["gUID"] == House3DSteps.SofaGUID);
            Assert.Equal(30001, (int)savedSofa["miniModelChangeMat"][0]["matLibraryID"]);
        }
    }

    // a sofa dragged from the catalogue into the plan (its model not loaded) is double-clicked
    // where it shows in 3D in the same session: its panel opens, and a material picked in the
    // editor goes onto it
    [Fact]
    public void DraggedSofaTakesAMaterialInTheSameSession()
    {
        using (var program = SaveRenderSteps.Boot())
        {
            FurnishSteps.OpenRoom(program, false, FurnishSteps.Plan());
            FurnitureSteps.DragTile(program, FurnitureSteps.OpenCategory(program, "Furniture", "Living room").First(t => t.ID == 10101), new Vector2(2000, 1500));
            RoomProductDto sofa = null;
            Assert.True(program.RunUntil(() => (sofa = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p.productID == "10101")) != null, 300));
            House3DSteps.Switch(program);
            Assert.True(program.RunUntil(() => ShareMethods.is3D && ShareMethods.GetProduct3DGObj(sofa.gUID) != null, 300));
            House3DSteps.CameraIntoRoom(program);
            var sofa3D = ShareMethods.GetProduct3DGObj(sofa.gUID);
            House3DSteps.DoubleTapAt(program, sofa3D.transform.position);
            Assert.True(program.RunUntil(() => ProgramHarness.Shown<HouseChick3DEventPanel>(), 30));

            UIPointer.Click(UIBaseManger.GetWindow<HouseChick3DEventPanel>().editMatBtn.gameObject);
            var editor = UIBaseManger.GetWindow<ChangeMatPanel>();
            PickItem(program, editor.MatCateContentTrans, "Floors");
            PickItem(program, editor.MatCateSubContentTrans, "Wood floors");
            UIPointer.Click(UIBaseManger.GetWindow<ChangeMatNodePanel>().content.GetChild(0).gameObject);
            var part = sofa3D.GetComponentsInChildren<Renderer>(true).First(r => r.material != null);
            PickItem(program, editor.MatPageCtl.content, "Oak plank floor");
            var oak = editor.MatPageCtl.Materials.First(m => m.Name == "Oak plank floor").ImageU3DUrl;
            Assert.True(program.RunUntil(() => part.material.mainTexture != null && part.material.mainTexture.name == oak, 100));
        }
    }

    /// <summary>Waits for the list's item reading text, and clicks where it shows.</summary>
    static void PickItem(ProgramHarness program, Transform list, string text)
    {
        UnityEngine.UI.Text label = null;
        Assert.True(program.RunUntil(() => (label = list.GetComponentsInChildren<UnityEngine.UI.Text>().FirstOrDefault(t => t.text == text)) != null, 100), "no " + text);
        Person.Click(label.GetComponentInParent<UnityEngine.UI.Selectable>().gameObject);
    }

    // the membership gate: a designer who is no member gets the membership request instead of the
    // editor; a member designer gets the editor
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DesignerNeedsMembershipForTheEditor(bool member)
    {
        using (var program = House3DSteps.Open3D(member, CustomerIdentity.Home))
        {
            var panel = TapSofa(program);
            UIPointer.Click(panel.editMatBtn.gameObject);
            program.Frames(5);
            Assert.Equal(member, ProgramHarness.Shown<ChangeMatPanel>());
            Assert.Equal(!member, ProgramHarness.Shown<VipRequestPanel>());
        }
    }
}
