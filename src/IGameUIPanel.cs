/// <summary>
/// A UI panel that can be shown through one Show call.
/// </summary>
public interface IGameUIPanel
{
    void Show();
}
