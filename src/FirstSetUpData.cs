/*
 * Holds first-setup values from a JSON dictionary. Parse passes the dictionary and this instance
 * to the inherited ParseJson, and the properties have private setters.
 */
using System.Collections;
using System.Collections.Generic;

public class FirstSetUpData : JsonData<FirstSetUpData>, JsonSerializable
{
  public FirstSetUpData ()
  {
  }

  public void Parse (IDictionary jsonObj)
  {
    ParseJson (jsonObj, this);
  }

  [JsonField] public string ivs {get; private set;}
  [JsonField] public string eud {get; private set;}
  [JsonField] public long tpid {get; private set;}
}
