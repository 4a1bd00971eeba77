/// <summary>
/// A row that reports its own long key through GetKey.
/// </summary>
public interface IndexedData
{
	long GetKey();
}
