/// <summary>
/// Something that reads its values from a parsed JSON dictionary through Parse.
/// </summary>
public interface JsonSerializable
{
	void Parse(System.Collections.IDictionary jsonObj);
}
