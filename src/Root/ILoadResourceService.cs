/*
 * Contract for loading a 2D texture from a path string.
 */
namespace Root
{
    public interface ILoadResourceService
    {
        UnityEngine.Texture2D   LoadTexture2D(string path);
    }
}
