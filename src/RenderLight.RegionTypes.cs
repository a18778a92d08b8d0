/*
 * Nested data holders for RenderLight: a region collects points and lights, and a private record
 * pairs one light with circle data.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class RenderLight : MonoBehaviour
{
    public class Region
    {
        public List<Vector2> Dots = new List<Vector2>();

        public List<LightDto> lights = new List<LightDto>();
        /// <summary>
        /// Starts as a new instance, so it is not null by default.
        /// </summary>
        public LightDto light = new LightDto();
    }
    private class RealProLight
    {
        //lightdto
        public LightDto lightdto;
        //lightdto 中渲染光圏中点的坐标，也许可以返回到子物体里
        public Vector2 vec;
        //此光源包含的光圏数量
        public int rangeNum;
    }
}
