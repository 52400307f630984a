/*
 * Returns a boss's display name for one of five fixed keys ("pirate", "squid", "crab",
 * "lightFish", "alien"). The name comes from the French table when the current UI culture's
 * two-letter language is "fr", and from the English table otherwise. GetText checks the language
 * again on every call.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// In-game texts in English or French, by the system's language.
/// </summary>
public static class LocalizationText
{

	static Dictionary<string, string> en = new Dictionary<string, string>
	{
		{ "pirate", "Captain Barnacle" },
		{ "squid", "Squidy the Giant" },
		{ "crab", "Craby the Colossus" },
		{ "lightFish", "The Lantern Fish" },
		{ "alien", "The Visitor" }
	};

	static Dictionary<string, string> fr = new Dictionary<string, string>
	{
		{ "pirate", "Capitaine Bernacle" },
		{ "squid", "Squidy le Géant" },
		{ "crab", "Craby le Colosse" },
		{ "lightFish", "Le Poisson-Lanterne" },
		{ "alien", "Le Visiteur" }
	};

	public static string GetLanguage ()
	{
		if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr")
		{
			return "fr";
		}
		return "en";
	}

	public static string GetText (string key)
	{
		if (GetLanguage () == "fr")
		{
			// Both tables hold the same keys, so an unknown key throws KeyNotFoundException from
			// the indexer in either language.
			return fr[key];
		}
		return en[key];
	}
}
