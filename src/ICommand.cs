/// <summary>
/// Contract for a reversible action with separate Redo and Undo entry points.
/// </summary>
public interface ICommand
{
	void Redo();
	void Undo();
}
