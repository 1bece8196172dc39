/*
 * Builds a sentence from string resources naming the games shared with someone, either as a
 * statement or as a question.
 */
using System.Collections.Generic;
using System.Text;

using Android.Content;

using static Common.GameDatabase;

namespace Dalvoza.Android
{
	internal class CommonGamesHelper
	{
		public CommonGamesHelper ()
		{
		}

        public static string GetRelationship (Context context, List<Game> commonGames, bool question)
        {
			if (context != null && commonGames != null)
			{
				switch (commonGames.Count)
				{
					case 0:
						return question ? string.Empty : context.GetString(Resource.String.you_are_no_common_games);
					case 1:
						return question
							? string.Format(context.GetString(Resource.String.you_are_one_common_games_question), commonGames [0].Name)
							: string.Format(context.GetString(Resource.String.you_are_one_common_games), commonGames [0].Name + ".");
					case 2:
						return question
							? string.Format(context.GetString(Resource.String.you_are_two_common_games_question), commonGames [0].Name, commonGames [1].Name)
							: string.Format(context.GetString(Resource.String.you_are_two_common_games), commonGames [0].Name, commonGames [1].Name + ".");
					// Three or more games: the first two names, each followed by ", ", fill the
					// two-game format's first slot and the remaining count its second; for 5 games
					// that is "A, B, " plus the more text formatted with 3.
					default:
						var gameNameBuilder = new StringBuilder();

						for (var i = 0; i < 2; ++i)
						{
							gameNameBuilder.Append(commonGames [i].Name).Append(", ");
						}

						var gameCount = string.Format(question ? context.GetString(Resource.String.more) : context.GetString(Resource.String.more2), commonGames.Count - 2);

						return question
							? string.Format(context.GetString(Resource.String.you_are_two_common_games_question), gameNameBuilder, gameCount)
							: string.Format(context.GetString(Resource.String.you_are_two_common_games), gameNameBuilder, gameCount);
				}
			}
			// A null context or game list gives an empty string.
			return string.Empty;
		}
	}
}
