/*
 * Pairs a piece of message text with the kind of content it holds: plain text, mention, emoticon
 * or URL.
 */
using System;

namespace Common
{
	public struct InstantMessageToken
	{
		public enum TokenType
		{
			Text,
			Mention,
			Emoticon,
			Url
		}

		public string Text;
		public InstantMessageToken.TokenType Type;

		public InstantMessageToken(string text, InstantMessageToken.TokenType type)
		{
			this.Text = text;
			this.Type = type;
		}
	}
}
