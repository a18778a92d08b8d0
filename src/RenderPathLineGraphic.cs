/*
 * Draws one segment of a camera path as a UI graphic from vertex, triangle and UV arrays filled by
 * RenderLocusNode.DrawBezierCurve. It also copies the same arrays into a Mesh shown by a
 * MeshFilter and used by a MeshCollider.
 */
using UnityEngine;
using UnityEngine.UI;
using static RenderVideoCamera2DCtl;
using Color = UnityEngine.Color;
public class RenderPathLineGraphic : Graphic
{
    public Vector3[] meshV3;
    public int[] triangles;
    public Vector2[] UVs;
    public MeshFilter myMeshFilter;
    public MeshCollider myMeshCollider;
    public RenderVideoCamera2dAncDrag camera;
    public RenderLocusNode locusNode;

    public RectTransform secondTrans;
    public Text secondText;
    public int indexNum;
    public Vector3 centerV3;

    public Color lineColor = new Color(89.0f / 255, 163.0f / 255, 72.0f / 255);
    private Mesh myMesh;
    private void Update()
    {
        // The mesh is rebuilt every frame, and that also refills the shared Mesh every frame in
        // updateMyMesh.
        SetVerticesDirty();
    }
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);
        vh.Clear();
        //创建顶点
        for (int i = 0; i < meshV3.Length; i++)
        {
            // Every UI vertex gets lineColor and zero UVs. The UVs array goes only into the
            // separate Mesh.
            vh.AddVert(meshV3[i], lineColor, Vector4.zero);
        }
        //连线是一个三角型 后面提供了一个uv位置
        for (int i = 0; i < triangles.Length; i += 3)
        {
            vh.AddTriangle(triangles[i], triangles[i + 1], triangles[i + 2]);
        }

        updateMyMesh();
    }

    private void updateMyMesh()
    {
        //以下为创建了Mesh并选择点位 让其跟随图片显示
        if (myMesh == null) myMesh = new Mesh();
        else myMesh.Clear();
        Mesh mesh = myMesh;
        myMeshFilter.mesh = mesh;
        mesh.vertices = meshV3;
        mesh.uv = UVs;
        mesh.triangles = triangles;

        // Setting sharedMesh to null before assigning the same Mesh again makes the collider
        // rebuild from the new vertices.
        myMeshCollider.sharedMesh = null;
        myMeshCollider.sharedMesh = mesh;
    }
}
