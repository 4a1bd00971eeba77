/*
 * Holds the parsed ralbenorLogin response body; RalbenorController passes its userId, eud and ivs
 * to ApiClient.SetUser.
 */
using System.Collections;
using System.Collections.Generic;

public class RalbenorLoginResponse : JsonData<RalbenorLoginResponse>, JsonSerializable
{
    [JsonField]
    public string ivs { get; private set; }
    [JsonField]
    public string eud { get; private set; }
    [JsonField]
    public long userId { get; private set; }

    public RalbenorLoginResponse()
    {
    }

    public void Parse(IDictionary jsonObj)
    {
        ParseJson(jsonObj, this);
    }
}
