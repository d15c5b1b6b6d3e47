/// <summary>
/// Panel that displays info and stuff
/// </summary>
public class ImagePanel : MediaPanel
{
    /// <summary>
    /// Refreshes the info on each enable, after the base setup.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        SetInfo();
    }

    public override void SetInfo()
    {
        base.SetInfo();
    }
}
