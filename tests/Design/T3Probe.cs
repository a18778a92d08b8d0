public class T3Probe
{
    public void Probe()
    {
        using (var program = new ProgramHarness().Boot())
        {
            DesignSteps.FreeDraw(program, DesignSteps.NewDesign(program));
            program.Frames(30);
            var lm = ProgramHarness.Find<LeftMenuManger>();
            StandIn.UIPointer.Click(lm.contentArr[0].transform.Find("0").gameObject);
            program.Frames(20);
            var col1 = lm.contentArr[1].transform;
            if (col1.childCount > 0) { StandIn.UIPointer.Click(col1.GetChild(0).gameObject); program.Frames(20); }
            var col2 = lm.contentArr[2].transform;
            if (col2.childCount > 0) { StandIn.UIPointer.Click(col2.GetChild(0).gameObject); program.Frames(20); }
            var page = lm.transform.Find("parent/Page");
            System.Console.WriteLine("PROBE page " + (page == null ? "none" : page.childCount.ToString()));
            if (page != null) for (int i = 0; i < page.childCount; i++) { var g = page.GetChild(i); var tx = g.GetComponentInChildren<UnityEngine.UI.Text>(); System.Console.WriteLine("PROBE item " + g.name + " " + (tx != null ? tx.text : "") + " active " + g.gameObject.activeSelf + " drag " + (g.GetComponent<DragProductItem>() != null)); }
            System.Console.WriteLine("PROBE lm active " + lm.gameObject.activeInHierarchy);
            for (int c = 0; c < 3; c++)
            {
                var t = lm.contentArr[c].transform;
                var names = new System.Collections.Generic.List<string>();
                for (int i = 0; i < t.childCount; i++) { var g = t.GetChild(i); var tx = g.GetComponentInChildren<UnityEngine.UI.Text>(); names.Add(g.name + "=" + (tx != null ? tx.text : "") + (g.gameObject.activeSelf ? "" : "(off)")); }
                System.Console.WriteLine("PROBE col" + c + ": " + string.Join(", ", names));
            }
        }
    }
}
