/*
 * Describes one media embed attached to a chat message: its kind (YouTube, Imgur or Dratavo image),
 * a data string and a URL. Only the properties marked for Json.NET's opt-in mode are serialized.
 */
using System;
using Newtonsoft.Json;

namespace Common
{
  #region Class InstantMessageAddition
  [JsonObject(MemberSerialization.OptIn)]
  public class InstantMessageAddition
  {
    #region - enums -

    public enum AdditionType
    {
      Youtube,
      Imgur,
      DratavoImage
    }

    #endregion
    #region - constructors -
    public InstantMessageAddition()
    {
    }

    public InstantMessageAddition(string data, AdditionType type)
    {
      Type = type;
      Data = data;
    }

    #endregion
    #region - properties   -

    [JsonProperty]
    public string Data { get; set; }

    [JsonProperty]
    public AdditionType Type { get; set; }

    [JsonProperty]
    public string Url { get; set; }

    #endregion
  }
  #endregion
}
