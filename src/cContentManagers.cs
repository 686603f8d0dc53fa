/// <summary>
/// Content manager indexes used by the intros (see cBase.cContentManagersIndex for the rest).
/// </summary>
public enum cContentManagers
{
    principal = 0,
    intros = 2
}
