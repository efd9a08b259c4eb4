/*
 * Caches atlases by resources path so each path is loaded from Resources once. RemoveAtlas has the
 * atlas free the sprites it assigned and destroy itself, then forgets the path, so a later load
 * reads it again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads each atlas once and frees it when it is removed.
/// </summary>
public class AtlasManager : MonoBehaviour
{
    public static AtlasManager Instance;

    Dictionary<string, Atlas> _atlases = new Dictionary<string, Atlas>();

    void Awake()
    {
        Instance = this;
    }

    public Atlas LoadAtlasAtPath(string path)
    {
        if (!_atlases.ContainsKey(path))
        {
            _atlases[path] = Resources.Load<Atlas>(path);
        }
        return _atlases[path];
    }

    public void RemoveAtlas(string path)
    {
        if (_atlases.ContainsKey(path))
        {
            _atlases[path].DestroyAtlas();
            _atlases.Remove(path);
        }
    }
}
