using UnityEngine;

public interface IGameUIPanel
{
    Transform Panel { get; }

    void Show();
    void Hide();
    void Show(IGameUIPanel pPrevious);
    void Back();
}
