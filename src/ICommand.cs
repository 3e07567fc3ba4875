/// <summary>
/// Declares a command with a void Execute and a bool IsAuthorized.
/// </summary>
public interface ICommand
{
    void Execute();
    bool IsAuthorized();
}
