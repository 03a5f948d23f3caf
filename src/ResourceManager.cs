using UnityEngine;

/// <summary>
/// Loads the assets that the game keeps under Resources.
/// </summary>
public static class ResourceManager
{
    public static GameObject GetGameObject(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    public static T GetObject<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }
}
