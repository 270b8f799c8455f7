/// <summary>
/// One state of an enemy's state machine; the FSM calls OnExit on the old state and OnEnter on the
/// new one, and OnUpdate each frame or physics step.
/// </summary>
public interface IState
{
    void OnEnter();
    void OnUpdate();
    void OnExit();
}
