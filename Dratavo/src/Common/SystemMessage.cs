/*
 * Abstract timeline entry for system notices that adds an opt-in serialized Type; subclasses
 * render its text as one string or a list.
 */
using System.Collections.Generic;
using Dratavo.Logging;
using Newtonsoft.Json;

namespace Common
{
   [JsonObject( MemberSerialization.OptIn )]
   public abstract class SystemMessage : TimelineEvent
   {
      [JsonProperty]
      public SystemMessageType Type { get; set; }

      public abstract string GetFormattedMessage();
      public abstract List<string> GetFormattedStrings();
   }
}
