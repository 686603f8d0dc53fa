/// <summary>
/// Sky box effect. SceneManager3D exposes none (its property returns null).
/// </summary>
public class cSkyBoxManager
{
}

/// <summary>
/// Sky sphere effect. SceneManager3D exposes none (its property returns null).
/// </summary>
public class cSkySphereManager
{
}

/// <summary>
/// Depth of field effect. SceneManager3D exposes none (its property returns null).
/// </summary>
public class cDepthOfFieldManager
{
}
