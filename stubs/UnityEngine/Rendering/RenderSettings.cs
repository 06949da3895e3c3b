// Stand-in for UnityEngine.RenderSettings: the scene's skybox material, kept as set.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox;
    }
}
