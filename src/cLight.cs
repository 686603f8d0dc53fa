/// <summary>
/// Base of the scene lights. SceneManager3D.AddLight files a light by its Type string.
/// </summary>
public abstract class cLight
{
    private string type;

    protected cLight(string type)
    {
        this.type = type;
    }

    public string Type
    {
        get
        {
            return type;
        }
    }
}

public class cBasicLight : cLight
{
    public cBasicLight()
        : base("basicLight")
    {
    }
}

public class cSoftLight : cLight
{
    public cSoftLight()
        : base("softLight")
    {
    }
}
