/// <summary>
/// A task reporting its progress as a float and whether it finished.
/// </summary>
public interface ProgressTask
{
	float GetProgress();

	bool HasFinished();
}
