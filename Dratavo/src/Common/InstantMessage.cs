/*
 * Splits a chat message's text into tokens tagged as plain text, mention or emoticon, and rebuilds
 * display text by swapping each mention token for a friend's display name or the username carried
 * in the token. Static helpers parse incoming mentions of the form "@id:name" and turn outgoing
 * "@DisplayName" text into that form. ProcessMessage creates tokens if there are none, then
 * collects embeds. YouTube and Dratavo image embeds are gathered synchronously, and Imgur embeds
 * and link previews arrive through callbacks. All of them are merged under a lock into SortedAdditions, which holds
 * at most three.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Dratavo.ClientService.Models;
using Dratavo.ServiceClients.Contracts;
using Newtonsoft.Json;

namespace Common
{
  [JsonObject(MemberSerialization.OptIn)]
  public abstract class InstantMessage : TimelineEvent
  {
    public List<InstantMessageToken> MessageTokens = new List<InstantMessageToken>();
    object additionsLock = new object();

    // message regular expressions
    static readonly Regex SplitRegex = new Regex(@"(\s)");
    static readonly Regex MentionRegex = new Regex(@"(?<mentionStart>\s@|^@)(?<userID>\d+):(?<username>\w+)(?:\b|$)");
    /// <summary>
    /// Used only to keep links from being classed as emoticons.
    /// </summary>
    static readonly Regex UrlRegex = new Regex(@"((www\.|(http|https|dratavo)+\:\/\/)[\w\-_]+(?:\.[\w\-_]+)+(?:[\w\-\.,@?^=%&;:/~\+#'!]*[\w\-\@?^=%&;/~\+#']))", RegexOptions.Compiled | RegexOptions.IgnoreCase);

    #region - constructor -

    protected InstantMessage()
    {
      Additions = new List<InstantMessageAddition>();
      SortedAdditions = new SortedList<int, InstantMessageAddition>();
      HasProcessedMessage = false;
    }

    #endregion
    #region - functions -

    public void CreateTokens()
    {
      // Clearing first means calling CreateTokens again rebuilds the list instead of appending
      // duplicates.
      MessageTokens.Clear();
      // Regex.Split throws ArgumentNullException if Message is null.
      var components = SplitRegex.Split(Message).ToList();

      foreach (var token in components)
      {
        var tokenType = InstantMessageToken.TokenType.Text;

        // check if it's a mention
        if (TokenIsMention(token))
        {
          tokenType = InstantMessageToken.TokenType.Mention;
        }
        else if (TokenIsEmoticon(token))
        {
          tokenType = InstantMessageToken.TokenType.Emoticon;
        }

        MessageTokens.Add(new InstantMessageToken(token, tokenType));
      }
    }

    /// <summary>
    /// Returns an empty string until tokens exist, so ProcessMessage or CreateTokens must have run
    /// first.
    /// </summary>
    public string MessageTextByAppendingTokens
    {
      get
      {
        if (MessageTokens == null || MessageTokens.Count == 0)
          return "";

        var message = "";

        foreach (var token in MessageTokens)
        {
          var add = token.Text;
          if (token.Type == InstantMessageToken.TokenType.Mention)
          {
            add = GetReplacementForMentionToken(token);
          }
          message += add;
        }

        return message;
      }
    }

    bool TokenIsMention(string token)
    {
      var matches = MentionRegex.Matches(token);
      return matches.Count != 0;
    }

    
    
    public static string GetReplacementForMentionToken(InstantMessageToken token)
    {
      string mentionStart;
      string userId;
      string username;
      GetInfoFromMentionToken(token, out mentionStart, out userId, out username);
      // Any token that does not parse as a mention is returned unchanged.
      if (string.IsNullOrEmpty(mentionStart) || string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(username))
        return token.Text;

      var usernameToUse = "";
      var id = 0;
      // If the digits overflow int, TryParse leaves id at 0 and the lookup uses 0.
      int.TryParse(userId, out id);
      var friendExists = Radium.FriendsService.GetFriendByID(id);
      if (friendExists != null)
      {
        usernameToUse = friendExists.DisplayName;
      }
      else
      {
        usernameToUse = username;
      }

      // Only the matched part is replaced, so "@42:bob," with friend 42 named "Bobby" becomes
      // "@Bobby," and keeps the trailing punctuation.
      return MentionRegex.Replace(token.Text, "@" + usernameToUse);
    }

    /// <summary>
    /// Returns null both when the token is not a mention and when the id is not in the friends
    /// list.
    /// </summary>
    public static Contact GetContactForMentionToken(InstantMessageToken token)
    {
      string mentionStart;
      string userId;
      string username;
      GetInfoFromMentionToken(token, out mentionStart, out userId, out username);
      if (string.IsNullOrEmpty(mentionStart) || string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(username))
        return null;

      var id = 0;
      int.TryParse(userId, out id);
      var contact = Radium.FriendsService.GetFriendByID(id);

      return contact;
    }

    /// <summary>
    /// Returns the raw id text from the token without checking it against the friends list.
    /// </summary>
    public static string GetContactIDForMentionToken(InstantMessageToken token)
    {
      string mentionStart;
      string userId;
      string username;
      GetInfoFromMentionToken(token, out mentionStart, out userId, out username);
      if (string.IsNullOrEmpty(mentionStart) || string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(username))
        return null;

      return userId;
    }

    /// <summary>
    /// Only the first match is used. When nothing matches, all three outputs are null, which is
    /// what the callers test for.
    /// </summary>
    public static void GetInfoFromMentionToken(InstantMessageToken token, out string mentionStart, out string userID, out string username)
    {
      var matches = MentionRegex.Matches(token.Text);
      // if it doesn't match just return the text back
      if (matches.Count == 0)
      {
        mentionStart = userID = username = null;
      }
      else
      {
        mentionStart = matches[0].Groups["mentionStart"].Value;
        userID = matches[0].Groups["userID"].Value;
        username = matches[0].Groups["username"].Value;
      }
    }

    /// <summary>
    /// Get the replacement message for a given group member (mention)
    /// </summary>
    /// <param name="member">group member obj to create a mention message from</param>
    /// <returns></returns>
    public static string GetOutgoingReplacement(GroupMember member)
    {
      if (member == null)
        return "";

      // figure out what to send based on the userID
      return "@" + member.UserID + ":" + (member.Username ?? "User-" + (member.UserID));
    }

    /// <summary>
    /// Members are replaced in the order the dictionary returns them, and only members whose mapped
    /// value is 0 or more are replaced.
    /// </summary>
    public static string ReplaceOutgoingMessageForMentionedUsers(string message, Dictionary<GroupMember, int> usersAndIds)
    {
      var updatedString = message;
      foreach (var member in usersAndIds.Keys)
      {
        var id = -1;
        usersAndIds.TryGetValue(member, out id);

        // only replace the mention where it stands on its own, so that text merely
        // containing it (such as an e-mail address) is left unchanged

        if (id >= 0)
        {
          var displayNameStr = "@" + member.DisplayName;
          
          // With DisplayName "Bob Smith" and UserID 42, "hi @Bob Smith!" becomes "hi
          // @42:bobsmith!" when that is the member's Username.
          var pattern = string.Format(@"(?<=\s|^){0}\b", Regex.Escape(displayNameStr));
          var r = new Regex(pattern);

          var replacementToSend = GetOutgoingReplacement(member);

          if (!string.IsNullOrEmpty(replacementToSend))
          {
            updatedString = r.Replace(updatedString, replacementToSend);
          }
        }
      }
      return updatedString;
    }

    bool TokenIsUrl(string token)
    {
      return UrlRegex.IsMatch(token);
    }

    public static bool TokenIsEmoticon(string token)
    {
      if (UrlRegex.IsMatch(token))
        return false;

      // An empty token is never an emoticon.
      if (string.IsNullOrEmpty(token))
        return false;

      var regex = EmoticonDatabase.Instance.EmoticonRegex;
      // If the emoticon database has no regex loaded, nothing is classed as an emoticon.
      return regex != null && regex.IsMatch(token);
    }

    #endregion
    #region - Properties -

    // Serialized properties

    [JsonProperty]
    public string Message { get; set; } 

    [JsonProperty]
    public DeliveryStatus Status { get; set; } 

    [JsonProperty]
    public List<InstantMessageAddition> Additions { get; set; }

    /// <summary>
    /// Set after the first CreateAdditions and serialized, so a restored message can skip
    /// rebuilding its additions.
    /// </summary>
    [JsonProperty]
    public bool HasProcessedMessage { get; set; }

    // Status properties

    [JsonProperty]
    public SortedList<int, InstantMessageAddition> SortedAdditions { get; set; }

    [JsonProperty]
    public bool OnlyShowThumbnail { get; set; }

    /// <summary>
    /// Not serialized, so it is lost on a save and reload.
    /// </summary>
    public List<string> Links { get; set; }

    // Sender properties

    [JsonProperty]
    public string SenderName { get; set; }

    [JsonProperty]
    public bool IsDeleted { get; set; }

    [JsonProperty]
    public string DeletedUserID { get; set; }

    [JsonProperty]
    public string DeletedUsername { get; set; }

    [JsonProperty]
    public DateTime DeletedTimestamp { get; set; }

    #endregion
    #region - public functions   - 

    // Summary:
    //     Updates the status of the message. If it is different in any way, the Status
    //     property and StatusIcon in the timeline data item will be updated.
    //
    // Parameters:
    //   status:
    public void UpdateStatus(DeliveryStatus status)
    {
      // The change notification is raised only when the value actually differs.
      if (Status != status)
      {
        Status = status;
        OnPropertyChanged("Status");
      }
    }

    // Summary:
    //     Reports the sender of this message to technical support, using the given
    //     reason and description.
    //
    // Parameters:
    //   reason:
    //     The type of report to file.
    //
    //   description:
    //     A description of why the message is being reported.
    public bool ReportSender(UserAbuseReportReason reason, string description)
    {
      return Radium.ReportUser(SenderID, reason, description);
    }

    public void ProcessMessage()
    {
      // Tokens are built only when none exist, so changing Message afterwards does not
      // re-tokenize.
      if (MessageTokens == null || MessageTokens.Count == 0)
        CreateTokens();

      CreateAdditions();
    }

    protected void CreateAdditions()
    {
      // if we've already processed this message and the additions are processsed then everything is good and we can return right away
      if (HasProcessedMessage && Additions.Count <= SortedAdditions.Count)
        return;

      // Both lists are emptied so that rebuilding cannot carry over old embeds.
      SortedAdditions.Clear();
      Additions.Clear();
      

      // get the additions synchronously
      bool? youTubeOnlyShowThumbnail = null;
      var youtubeSorted = YoutubeMessageAddition.CreateAdditions(Message, out youTubeOnlyShowThumbnail);

      

      bool? dratavoImageOnlyShowThumbnail;
      var dratavoImageSorted = DratavoImageMessageAddition.CreateAdditions(Message, out dratavoImageOnlyShowThumbnail);

      // get the imgur ones asynchronously, given the dependance upon the Imgur API
      ImgurMessageAddition.CreateAdditions(Message, (sorted, onlyShow) =>
      {
        UpdateSortedAdditions(sorted, onlyShow, true);
        
      });

      // update the sorted additions list - do not update the property so that the UI updates immediately with youtube and dratavo images before waiting for the async imgur calls
      UpdateSortedAdditions(youtubeSorted, youTubeOnlyShowThumbnail, false);
      UpdateSortedAdditions(dratavoImageSorted, dratavoImageOnlyShowThumbnail, false);

      // link previews of the links no other addition embeds, shown once they arrive
      OpenGraphMessageAddition.CreateAdditions(Message, SortedAdditions, () => OnPropertyChanged("HasProcessedMessage"));
      HasProcessedMessage = true;
    }

    /// <summary>
    /// SortedList keeps entries ordered by their int key, whatever order the sources add them in.
    /// </summary>
    void UpdateSortedAdditions(SortedList<int, InstantMessageAddition> sortedAdditions, bool? onlyShowThumbnail, bool updateProperty)
    {
      lock (additionsLock)
      {
        foreach (var key in sortedAdditions.Keys)
        {
          // The cap of three applies across all sources combined, not per source.
          if (SortedAdditions.Count >= 3)
            break;

          try
          {
            InstantMessageAddition val = null;
            sortedAdditions.TryGetValue(key, out val);
            // Add throws on a key that is already present, and the empty catch drops that entry.
            // If YouTube and Imgur both use key 10, the YouTube entry stays.
            SortedAdditions.Add(key, val);
          }
          catch
          {

          }
        }
        // A null or false value never clears a true that was set earlier.
        if (onlyShowThumbnail == true)
        {
          // Only modify OnlyShowThumbnail if it's already true or newly true
          OnlyShowThumbnail = true;
        }

        if (updateProperty)
          OnPropertyChanged("HasProcessedMessage");
      }
    }
  #endregion
  }
}
